/*
 * Computes the multipliers and heals that character abilities apply to the game. An ability's
 * strength comes from AbilityValue, which grows one step every three levels. CalcAbilityValue
 * treats recovery abilities as a flat amount and all others as a percentage factor. The Calc
 * methods start from a base value, multiply in the character's own ability when it matches, then
 * multiply in the party-wide ability of each alive character on the map, so bonuses compound.
 * While a tutorial runs, these methods return the unmodified base and RecoverHP does nothing.
 */
using UnityEngine;

namespace Telrinia
{
    public class CharacterAbilityModel
    {
        public static readonly CharacterAbilityModel Instance = new CharacterAbilityModel();
        private CharacterAbilityModel()
        {
        }

        //characterLeveに応じた(ゲーム上の)能力値を算出する
        static float AbilityValue(CharacterMasterData characterMasterData, int characterLevel)
        {
            //キャラのレベルは3レベルで1つの能力値加算
            return characterMasterData.AbilityBeginValue + characterMasterData.AbilityLevelUpValue * (characterLevel / 3);
        }

        //実際の値を計算
        public static float CalcAbilityValue(CharacterMasterData characterMasterData, int characterLevel)
        {
            //回復は固定値
            if (characterMasterData.AbilityType == CharacterAbilityMasterType.SelfRecovering || characterMasterData.AbilityType == CharacterAbilityMasterType.AllRecovering)
            {
                // Recovery types use the raw level-scaled value, with the level floored to thirds:
                // begin 5, step 2 and level 7 give 5 + 2 × 2 = 9, as do levels 6 and 8. Other
                // types fall through and become a factor, so 9 becomes 1.09 and 0 gives a neutral
                // 1.
                return AbilityValue(characterMasterData, characterLevel);
            }
            //それ以外は%計算
            return 1 + AbilityValue(characterMasterData, characterLevel) / 100;
        }

        //経験値上昇を適用した経験値を計算
        public static float CalcExpUpValue()
        {
            float value = 1f;
            //チュートリアル中は特性適用しない
            if (TutorialModel.IsInTutorial())
            {
                return value;
            }
            //生きてるキャラをイテレートさせる
            EntityModelRepository.GetAliveCharacterEntityModelsOnMap().ForEach((cnt, model) =>
            {
                //全体経験値上昇なら計算
                if (model.CharacterMasterData.AbilityType ==
                    CharacterAbilityMasterType.AllExpUp)
                {
                    // The captured value is multiplied once for each alive AllExpUp character, so
                    // two of them at 1.1 give 1.21.
                    value *= CalcAbilityValue(model.CharacterMasterData, model.Level);
                }
            }); 
            return value;
        }

        //お金上昇を適用したお金を計算
        public static float CalcMoneyUpValue(CharacterEntityModel characterModel)
        {
            float value = 1f;
            //チュートリアル中は特性適用しない
            if (TutorialModel.IsInTutorial())
            {
                return value;
            }
            //自分のお金上昇 
            if (characterModel.CharacterMasterData.AbilityType ==
                CharacterAbilityMasterType.SelfMoneyUp)
            {
                // A SelfMoneyUp character applies its own bonus here, and it stacks with the
                // AllMoneyUp bonuses from the whole party below.
                value *= CalcAbilityValue(characterModel.CharacterMasterData, characterModel.Level);
            }
            
            //生きてるキャラをイテレートさせる
            EntityModelRepository.GetAliveCharacterEntityModelsOnMap().ForEach((cnt, model) =>
            {
                if (model.CharacterMasterData.AbilityType ==
                    CharacterAbilityMasterType.AllMoneyUp)
                {
                    value *= CalcAbilityValue(model.CharacterMasterData, model.Level);
                }
            });

            return value;
        }

        /// <summary>
        /// HPの回復を適用する
        /// </summary>
        public static void RecoverHP(CharacterEntityModel characterModel, float runSeconds)
        {
            //チュートリアル中は特性適用しない
            if (TutorialModel.IsInTutorial())
            {
                return;
            }

            if (characterModel.CharacterMasterData.AbilityType ==
                CharacterAbilityMasterType.SelfRecovering ||
                characterModel.CharacterMasterData.AbilityType ==
                CharacterAbilityMasterType.AllRecovering)
            {
                //敵ダメージと対称なので
                // 敵ダメージは runSecondsで乗算している
                float value = 1 / CalcAbilityValue(characterModel.CharacterMasterData, characterModel.Level);

                // The heal is the reciprocal of the flat ability value, so a value of 20 heals
                // 0.05 per second and a larger value heals less. It is then scaled by runSeconds
                // the same way enemy damage is.
                value = value * runSeconds;

                if (characterModel.CharacterMasterData.AbilityType ==
                    CharacterAbilityMasterType.AllRecovering)
                {
                    // AllRecovering heals every alive character on the map by the same amount on
                    // each call, including the caster when it is in that list.
                    EntityModelRepository.GetAliveCharacterEntityModelsOnMap().ForEach(
                        model => { model.AddHP(value); });
                }
                else
                {
                    characterModel.AddHP(value);
                }
            }
        }


        //サーチ力を計算する
        //サーチ力としてはHP回復にも伸びてほしいが、サーチ力を放棄してキャラクターのレベリング強化キャラクターを持つ事も考慮して、サーチ力だけにした
        public static float CalcSearchPowerPerSeconds(CharacterEntityModel characterModel)
        {
            var searchValue = characterModel.SearchPowerPerSeconds();
            //チュートリアル中は特性適用しない
            if (TutorialModel.IsInTutorial())
            {
                return searchValue;
            }

            //自分にサーチ力が乗っている場合
            if (characterModel.CharacterMasterData.AbilityType == CharacterAbilityMasterType.SelfSearchPowerUp)
            {
                // Follows the same pattern as attack: this character's own SelfSearchPowerUp
                // factor first, then the factor of each alive AllSearchPowerUp character.
                searchValue *= CalcAbilityValue(characterModel.CharacterMasterData, characterModel.Level);
            }

            //全体にサーチ力がかかっている
            EntityModelRepository.GetAliveCharacterEntityModelsOnMap().ForEach(model =>
            {
                if (model.CharacterMasterData.AbilityType ==
                    CharacterAbilityMasterType.AllSearchPowerUp)
                {
                    searchValue *= CalcAbilityValue(model.CharacterMasterData, model.Level);
                }
            });

            return searchValue;
        }

        /// <summary>
        /// パワーアップを伴った、そのキャラの攻撃力を計算する
        /// </summary>
        /// <param name="enemyModel">パワーアップは、敵判定で乗る場合がある</param>
        public static float CalcAttackPowerPerSeconds(CharacterEntityModel characterModel, EnemyEntityModel enemyModel)
        {
            float value = characterModel.AttackPowerPerSeconds();

            //チュートリアル中は特性適用しない
            if (TutorialModel.IsInTutorial())
            {
                return value;
            }


            // The self checks and the party loop share this flag. It is reset at the start of each
            // loop pass, so one character's match never carries over to the next.
            bool needCalcAbilityValue = false;

            //自分を指定するキャラ
            {
                //自分が単純パワーアップなキャラ
                if (characterModel.CharacterMasterData.AbilityType == CharacterAbilityMasterType.SelfPowerUp)
                {
                    needCalcAbilityValue = true;
                }
                //自分が半分以下のHPだった時に、パワーアップなキャラ
                else if (characterModel.CharacterMasterData.AbilityType == CharacterAbilityMasterType.SelfPowerUpWhenHalfHP &&
                         characterModel.Hp <= characterModel.MaxHP() / 2f)
                {
                    // The threshold includes exactly half: with MaxHP 100, Hp 50 qualifies and Hp
                    // 51 does not.
                    needCalcAbilityValue = true;
                }
                //自分がボスパワーアップなキャラ
                else if (characterModel.CharacterMasterData.AbilityType == CharacterAbilityMasterType.SelfBossPowerUP &&
                         EntityModelRepository.GetMapEntityModel().GetMapType().BossType == enemyModel.GetEnemyType().Value)
                {
                    needCalcAbilityValue = true;
                }

                // The else-if chain above sets at most one self multiplier. The boss variants need
                // the enemy's type to equal the current map's BossType.
                if (needCalcAbilityValue)
                {
                    value *= CalcAbilityValue(characterModel.CharacterMasterData, characterModel.Level);
                }
            }

            //全体にパワーアップがかかっている
            EntityModelRepository.GetAliveCharacterEntityModelsOnMap().ForEach((cnt, model) =>
            {
                needCalcAbilityValue = false;
                if (model.CharacterMasterData.AbilityType ==
                    CharacterAbilityMasterType.AllPowerUp)
                {
                    needCalcAbilityValue = true;
                }
                else if (model.CharacterMasterData.AbilityType ==
                         CharacterAbilityMasterType.AllBossPowerUp
                         && EntityModelRepository.GetMapEntityModel().GetMapType().BossType ==
                         enemyModel.GetEnemyType().Value)
                {
                    needCalcAbilityValue = true;
                }
                
                if (needCalcAbilityValue)
                {
                    // Factors compound: base 10 with SelfPowerUp 1.2 and one AllPowerUp 1.1 gives
                    // 10 × 1.2 × 1.1 = 13.2.
                    value *= CalcAbilityValue(model.CharacterMasterData, model.Level);
                }
            });

            return value;
        }
    }
}
