/*
 * Builds a fixed experience table for levels 1 to 50 once, inside a static singleton, and GetData
 * hands out that same list. Levels 1 to 5 are listed one by one. Each later block of five levels
 * adds a constant step to a running threshold, and the step grows block by block from 1500 to
 * 20000. CharacterLevelData is an immutable pair of a level and the experience value stored for
 * it.
 */
using System.Collections.Generic;

namespace Telrinia {
    public class CharacterLevelDataList {
        private readonly List<CharacterLevelData> _characterLevelDataList;

        private CharacterLevelDataList() {
            _characterLevelDataList = new List<CharacterLevelData>();
            // The values grow with level, starting at 0 for level 1, so each entry is the running
            // total the table has reached at that level.
            _characterLevelDataList.Add(new CharacterLevelData(1, 0));
            _characterLevelDataList.Add(new CharacterLevelData(2, 100));
            _characterLevelDataList.Add(new CharacterLevelData(3, 600));
            _characterLevelDataList.Add(new CharacterLevelData(4, 1500));
            _characterLevelDataList.Add(new CharacterLevelData(5, 3000));
            // The running threshold and the level carry across all nine loops, so each loop picks
            // up where the previous one stopped. For example, level 6 gets 4500 and level 10 gets
            // 10500.
            var toplevelStartExp = 3000;
            var level = 5;
            for (var i = 1; i <= 5; i++) {
                toplevelStartExp += 1500;
                level += 1;
                _characterLevelDataList.Add(new CharacterLevelData(level, toplevelStartExp));
            }

            // This block continues from 10500: level 11 gets 13000 and level 15 gets 23000.
            for (var i = 1; i <= 5; i++) {
                toplevelStartExp += 2500;
                level += 1;
                _characterLevelDataList.Add(new CharacterLevelData(level, toplevelStartExp));
            }

            for (var i = 1; i <= 5; i++) {
                toplevelStartExp += 4000;
                level += 1;
                _characterLevelDataList.Add(new CharacterLevelData(level, toplevelStartExp));
            }

            for (var i = 1; i <= 5; i++) {
                // After this block level 25 sits at 73000, since 43000 at level 20 plus five steps
                // of 6000 gives 73000.
                toplevelStartExp += 6000;
                level += 1;
                _characterLevelDataList.Add(new CharacterLevelData(level, toplevelStartExp));
            }

            for (var i = 1; i <= 5; i++) {
                toplevelStartExp += 8500;
                level += 1;
                _characterLevelDataList.Add(new CharacterLevelData(level, toplevelStartExp));
            }

            for (var i = 1; i <= 5; i++) {
                toplevelStartExp += 11000;
                level += 1;
                _characterLevelDataList.Add(new CharacterLevelData(level, toplevelStartExp));
            }

            for (var i = 1; i <= 5; i++) {
                toplevelStartExp += 13500;
                level += 1;
                _characterLevelDataList.Add(new CharacterLevelData(level, toplevelStartExp));
            }

            for (var i = 1; i <= 5; i++) {
                toplevelStartExp += 15000;
                level += 1;
                _characterLevelDataList.Add(new CharacterLevelData(level, toplevelStartExp));
            }

            for (var i = 1; i <= 5; i++) {
                // The last block ends the table at level 50 with 413000. There is no entry above
                // level 50.
                toplevelStartExp += 20000;
                level += 1;
                _characterLevelDataList.Add(new CharacterLevelData(level, toplevelStartExp));
            }
        }


        /// <summary>
        /// Returns the shared list itself, not a copy, so any change a caller makes is seen by
        /// every later caller.
        /// </summary>
        public static List<CharacterLevelData> GetData() {
            return Instance._characterLevelDataList;
        }

        /// <summary>
        /// Builds the table once, when the class is first used.
        /// </summary>
        public static CharacterLevelDataList Instance = new CharacterLevelDataList();
    }

    public class CharacterLevelData {
        private readonly int _level;
        private readonly int _needExp;

        public CharacterLevelData(int level, int needExp) {
            _level = level;
            _needExp = needExp;
        }

        /// <summary>
        /// レベル
        /// </summary>
        public int Level => _level;

        /// <summary>
        /// 次のレベルに移行するのに必要な経験値
        /// </summary>
        public int NeedExp => _needExp;
    }
}
