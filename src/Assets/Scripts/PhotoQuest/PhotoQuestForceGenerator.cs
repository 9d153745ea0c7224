/*
 * Forces a photo quest into view. It picks the first unresolved quest for the current map, in
 * registry order, that passes its probability roll and whose conditions can each be given a
 * different character on the map. It then makes those characters hold the required poses and move
 * to any required positions. MatchForcePhotoQuest and ForceGenerate share the same assignment
 * order: kind-restricted conditions first, open ones after, with each character used once. The dry
 * run therefore mirrors the choices the forcing step makes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telrinia
{
    public class PhotoQuestForceGenerator
    {
        /// <summary>
        /// Returns true whenever a quest was chosen, even if some condition found no character to
        /// pose.
        /// </summary>
        public static bool ForceGenerate()
        {
            var mapModel = EntityModelRepository.GetMapEntityModel();
            var playerModel = EntityModelRepository.GetPlayerEntityModel();

            var photoquest = GetForcePhotoQuest(mapModel, playerModel);
            if (photoquest.HasValue)
            {
                Debug.Log("force photoquest" + photoquest.Value.QuestTitle);
            }
            if (photoquest.HasValue)
            {
                // マップにいるキャラクターのうち一致させる対象のキャラクター
                var characters = mapModel.GetCharacters();
                // Kind-restricted conditions are served first, so open conditions cannot use up a
                // character that a specific kind needs. Looping over a snapshot of the characters
                // lets a chosen character be removed from the list mid-loop, so each character
                // serves only one condition.
                photoquest.Value.QuestConditionList.Where(x => x.CharacterKind.HasValue)
                    .ToList().ForEach(condition => {
                        foreach (var ch in characters.ToArray())
                        {
                            if (CharacterMasterTypeMethods.GetKind(ch.CharactertTypeValue) == condition.CharacterKind)
                            {
                                if (HoldPose(ch, condition.PoseName.Value.GetName(), condition.MapPosition, mapModel))
                                {
                                    characters.Remove(ch);
                                    break;
                                }
                            }
                        }
                    });
                photoquest.Value.QuestConditionList.Where(x => !x.CharacterKind.HasValue)
                    .ToList().ForEach(condition => {
                        // 人数限定条件がない
                        // マップにいるキャラクターのうち一致させる対象のキャラクター
                        foreach (var ch in characters.ToArray())
                        {
                            if (HoldPose(ch, condition.PoseName.Value.GetName(), condition.MapPosition, mapModel))
                            {
                                characters.Remove(ch);
                                break;
                            }
                        }
                    });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false without changes when the character cannot pose on this map or lacks the
        /// pose. With a map position, an enemy standing there escapes and is counted in the log
        /// before the character moves in. An enemy of the map's boss type stays.
        /// </summary>
        private static bool HoldPose(CharacterEntity character, string poseName, int? mapPosition, MapEntityModel mapModel)
        {
            var model = EntityModelRepository.GetCharacterEntityModel(character);
            if (model.CanHoldPose(mapModel.GetMapType().Value) && model.CanUsePose(poseName))
            {
                model.ForceHoldPose(poseName);
                if (mapPosition.HasValue)
                {
                    var enemyModel = mapModel.GetEnemyModel(mapPosition.Value);
                    if (enemyModel != null && enemyModel.GetEnemyType().EnemyMasterType != mapModel.GetMapType().GetBossEnemeyType().EnemyMasterType)
                    {
                        Debug.Log("escape enemy for photoquest");
                        enemyModel.Escape();
                        EntityModelRepository.GetLogEntityModel().AddEscapedCount();
                    }
                    model.MovePosition(mapPosition.Value);
                }
                return true;
            }
            return false;
        }

        private static PhotoQuest? GetForcePhotoQuest(MapEntityModel mapEntityModel, PlayerEntityModel playerEntityModel)
        {
            // A list whose map type converts to null applies to every map; the others apply only
            // to the current map.
            foreach (var questList in PhotoQuestList.QuestLists)
            {
                var listMapType = questList.GetListMapType().ToMapType();
                if (listMapType == null || listMapType.Value == mapEntityModel.GetMapType().Value)
                {
                    foreach (var quest in questList.GetQuestList())
                    {
                        if (MatchForcePhotoQuest(quest, mapEntityModel, playerEntityModel))
                        {
                            return quest;
                        }
                    }
                }
            }
            return null;
        }

        private static bool MatchForcePhotoQuest(PhotoQuest quest, MapEntityModel mapEntityModel, PlayerEntityModel playerEntityModel)
        {
            if (playerEntityModel.IsResolvedQuest(quest.QuestId))
            {
                return false;
            }
            // Random.Range for floats includes both ends, so a quest passes when its probability
            // is at least the roll. A probability of 0.3 passes about three calls in ten, and 1
            // always passes.
            if (quest.QuestProbability < UnityEngine.Random.Range(0f, 1f))
            {
                return false;
            }


            var characters = mapEntityModel.GetCharacters();
            int count = 0;
            // Where is lazy, so the predicates and their removals run while Count enumerates, once
            // per condition in order. count ends up as the number of conditions that got a
            // character.
            count += quest.QuestConditionList.Where(x => x.CharacterKind.HasValue)
                .ToList()
                .Where(condition => {
                    foreach (var ch in characters.ToArray())
                    {
                        if (CharacterMasterTypeMethods.GetKind(ch.CharactertTypeValue) == condition.CharacterKind)
                        {
                            var model = EntityModelRepository.GetCharacterEntityModel(ch);
                            if (model.CanHoldPose(mapEntityModel.GetMapType().Value) && model.CanUsePose(condition.PoseName.Value.GetName()))
                            {
                                characters.Remove(ch);
                                return true;
                            }
                        }
                    }
                    return false;
                })
                .Count();
            count += quest.QuestConditionList.Where(x => !x.CharacterKind.HasValue)
                .ToList()
                .Where(condition => {
                    // 人数限定条件がない
                    // マップにいるキャラクターのうち一致させる対象のキャラクター
                    foreach (var ch in characters.ToArray())
                    {
                        var model = EntityModelRepository.GetCharacterEntityModel(ch);
                        if (model.CanHoldPose(mapEntityModel.GetMapType().Value) && model.CanUsePose(condition.PoseName.Value.GetName()))
                        {
                            characters.Remove(ch);
                            return true;
                        }
                    }
                    return false;
                })
                .Count();
            Debug.Log("quest match " + quest.QuestTitle + " " + count + "," + quest.QuestConditionList.Count);
            // Accepted only when every condition got its own character.
            if (count == quest.QuestConditionList.Count)
            {
                return true;
            }
            return false;
        }
    }
}
