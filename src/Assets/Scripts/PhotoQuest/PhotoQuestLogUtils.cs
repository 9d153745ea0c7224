/*
 * Editor-only debug logging of the character groups considered for photo quests. Because of the
 * Conditional attribute, calls to LogConditionGroups are dropped from builds without UNITY_EDITOR.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Telrinia
{
    public static class PhotoQuestLogUtils
    {
        /// <summary>
        /// 写真クエストの判定に使うキャラクターの組み合わせを、ポーズ・種類・マップ上の位置でログに出します。（エディタのみ）
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public static void LogConditionGroups(IEnumerable<List<PhotoQuestCharacterInspectionCondition>> conditionGroups)
        {
            // Each group becomes one line, such as "group0: [Sit Cat pos:3], [Eat Dog pos:-]",
            // numbered by its position in the sequence.
            var lines = conditionGroups.Select((conditions, groupIndex) =>
                string.Format("group{0}: {1}", groupIndex, string.Join(", ", conditions.Select(ToLogString).ToArray()))
            ).ToArray();
            CustomLogger.DPlaneLog(string.Format("PhotoQuest condition groups ({0})\n{1}", lines.Length, string.Join("\n", lines)));
        }

        private static string ToLogString(PhotoQuestCharacterInspectionCondition condition)
        {
            // A null MapPosition is shown as "-" instead of an index.
            return string.Format("[{0} {1} pos:{2}]",
                condition.PoseName,
                condition.CharacterKind,
                condition.MapPosition == null ? "-" : condition.MapPosition.index.ToString());
        }
    }
}
