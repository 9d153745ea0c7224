/*
 * Works out which unresolved photo quest the characters on screen currently satisfy. Characters
 * found inside a search rectangle become inspection records. Every group of one to three records
 * whose members lie within ObjectDistanceLimit of each other is then tried against each quest in
 * registry order. The first quest whose conditions can each be given a distinct record wins.
 * CheckShutterChance runs this search over the whole screen and turns the winning group into a
 * point to mark.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Eppy;

namespace Telrinia
{
    public static class PhotoQuestFinder
    {
        /// <summary>
        /// クエストに含まれる人物かつクエスト条件に一致するゲーム内の状態を割り出し、マッチするアルバム写真クエストを返します。
        /// </summary>
        /// <remarks>
        /// 現時点では、写りこむキャラクターの座標からフレーム内に入っているキャラクターを見つけて写真クエストの条件を割り出していますが、
        /// 将来写真クエスト以外の条件が追加されたら処理を一般化する必要があります。
        /// </remarks>
        [NotNull]
        public static Tuple<PhotoQuest?, List<PhotoQuestCharacterInspectionCondition>> FindMatchingPhotoQuest(MapType mapType, bool isPhotoFrameMatch, Vector2? photoFrameCenter)
        {
            // With isPhotoFrameMatch and a center, the search area is the photo frame placed at
            // that center. Otherwise it is the full screen size centered at the origin. A frame
            // match without a center uses the frame size at the origin.
            var photoFrame = new PhotoQuestFrameInfo();
            var rect = new Rect().SetSizeAndCenter(
                isPhotoFrameMatch ? photoFrame.PhotoFrameWorldSpaceSize : photoFrame.ScreenWorldSpaceSize,
                isPhotoFrameMatch && photoFrameCenter.HasValue ? photoFrameCenter.Value : new Vector2()
            );
            var inspectionConditions = PhotoQuestInspectedCharacterFinder.GetPhotoQuestCharacterInspectionConditions(mapType, rect, photoFrame);
            // Groups are built size by size: all singles come before any pair, and all pairs
            // before any triple. The loop below therefore settles on the smallest group that
            // satisfies a quest. With no characters the range is empty and nothing matches.
            var conditionGroups = Enumerable.Range(1, Mathf.Min(inspectionConditions.Count, 3))
                .SelectMany(x => inspectionConditions.Combination(x))
                .Where(x => x.Count != 0)
                .Where(x => {
                    if (x.Count == 1) return true;
                    if (x.Count == 2) {
                        var x0 = x[0];
                        var x1 = x[1];
                        return x0.WithinRange(x1, photoFrame.ObjectDistanceLimit);
                    }
                    if (x.Count == 3) {
                        var x0 = x[0];
                        var x1 = x[1];
                        var x2 = x[2];
                        // A triple is kept only when all three pairs pass the distance check, not
                        // just the two pairs that include the first member.
                        return x0.WithinRange(x1, photoFrame.ObjectDistanceLimit) && x0.WithinRange(x2, photoFrame.ObjectDistanceLimit) && x1.WithinRange(x2, photoFrame.ObjectDistanceLimit);
                    }
                    return false;
                })
                .ToList();
            PhotoQuestLogUtils.LogConditionGroups(conditionGroups);
            // Stays (null, null) when no group matches, so callers must test Item1 before reading
            // Item2.
            var result = Tuple.Create<PhotoQuest?, List<PhotoQuestCharacterInspectionCondition>>(null, null);
            foreach (var conditions in conditionGroups)
            {
                var photoMatch = GetMatchPhotoQuest(mapType, conditions.ToList());
                if (photoMatch.HasValue)
                {
                    result = Tuple.Create(
                        photoMatch,
                        conditions.ToList()
                    );
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reports where to show a shutter prompt: the centroid of the matched characters, raised
        /// by half a character height. Two characters at (0,0) and (4,2) with a height of 2 give
        /// (2,1), plus 1 in y, so (2,2). No match yields the default info.
        /// </summary>
        public static PhotoQuestShutterChanceInfo CheckShutterChance(MapType mapType)
        {
            var photoFrame = new PhotoQuestFrameInfo();

            // 何かフォトクエストに一致するかどうか調べる
            var match = FindMatchingPhotoQuest(mapType, false, null);
            var photoQuest = match.Item1;
            var inspecionConditions = match.Item2;
            if (!photoQuest.HasValue)
            {
                return new PhotoQuestShutterChanceInfo();
            }

            // 条件のキャラクターの数に応じて、調べる座標を変える
            var count = inspecionConditions.Count;
            if (count == 1)
            {
                var p0 = inspecionConditions[0].WorldPosition;
                p0.y += photoFrame.CharacterWorldSpaceSize.y / 2f;
                return new PhotoQuestShutterChanceInfo(true, p0);
            }
            if (count == 2)
            {
                var p0 = inspecionConditions[0].WorldPosition;
                var p1 = inspecionConditions[1].WorldPosition;
                var p = (p0 + p1) / 2;
                p.y += photoFrame.CharacterWorldSpaceSize.y / 2f;
                return new PhotoQuestShutterChanceInfo(true, p);
            }
            if (count == 3)
            {
                var p0 = inspecionConditions[0].WorldPosition;
                var p1 = inspecionConditions[1].WorldPosition;
                var p2 = inspecionConditions[2].WorldPosition;
                var p = (p0 + p1 + p2) / 3;
                p.y += photoFrame.CharacterWorldSpaceSize.y / 2f;
                return new PhotoQuestShutterChanceInfo(true, p);
            }
            return new PhotoQuestShutterChanceInfo();
        }

        /// <summary>
        /// フレーム情報から、マッチするアルバム写真クエストを返します。
        /// </summary>
        private static PhotoQuest? GetMatchPhotoQuest(
            MapType currentMapType,
            List<PhotoQuestCharacterInspectionCondition> inspectionConditionList
        )
        {
            // Quests come in registry order, so an earlier list or an earlier quest wins when
            // several fit. The map and resolved checks run before the costlier condition matching.
            foreach (var photoQuest in PhotoQuestList.GetPhotoQuestEnumerator())
            {
                if (!photoQuest.QuestMapType.CanAccept(currentMapType))
                {
                    continue;
                }
                if (EntityModelRepository.GetPlayerEntityModel().IsResolvedQuest(photoQuest.QuestId))
                {
                    continue;
                }
                if (!MatchQuestConditionList(photoQuest.QuestConditionList, inspectionConditionList))
                {
                    continue;
                }
                return photoQuest;
            }
            return null;
        }

        /// <summary>
        /// Backtracking match: each quest condition must take a distinct inspection record. A
        /// record is taken for a condition only if the conditions after it can still be covered by
        /// the records left. Take conditions [pose P, kind X with pose P] against records [X doing
        /// P, Y doing P]. The first condition gets record Y, because taking X would leave nothing
        /// for the second. Spare records are allowed, and an empty condition list always matches.
        /// </summary>
        private static bool MatchQuestConditionList(List<PhotoQuestCondition> conditionsOfSpecificPhotoQuest, List<PhotoQuestCharacterInspectionCondition> inspectionConditions)
        {
            var copiedInspectionConditions = new List<PhotoQuestCharacterInspectionCondition>(inspectionConditions);
            var remainingConditions = new List<PhotoQuestCondition>(conditionsOfSpecificPhotoQuest);
            foreach (var specificPhotoQuestCondition in conditionsOfSpecificPhotoQuest)
            {
                // The loop runs over the original list while this copy drops its head on each
                // pass, so the copy always holds exactly the conditions after the current one.
                remainingConditions.RemoveAt(0);
                // 指定した写真クエストに関する条件の内容が
                // 現在の条件（ゲーム内キャラクターやマップ情報に基づく条件の複数の組み合わせ）のいずれかに含まれていればOK
                // ただし、残りの条件を残りのキャラクターで満たせるものを選ぶ
                var index = copiedInspectionConditions.FindIndex(inspectionCondition =>
                    MatchQuestCondition(specificPhotoQuestCondition, inspectionCondition)
                    && MatchQuestConditionList(remainingConditions,
                        copiedInspectionConditions.Where(x => x != inspectionCondition).ToList())
                );
                if (index < 0)
                {
                    return false;
                }
                copiedInspectionConditions.RemoveAt(index);
            }
            return true;
        }

        /// <summary>
        /// Each field of the expected condition is an optional filter, and an empty field accepts
        /// any value. A required map position fails when the record has none.
        /// </summary>
        private static bool MatchQuestCondition(PhotoQuestCondition expectedCondition, PhotoQuestCharacterInspectionCondition actualCondition)
        {
            if (expectedCondition.MapPosition.HasValue)
            {
                if (actualCondition.MapPosition == null)
                {
                    return false;
                }
                if (expectedCondition.MapPosition.Value != actualCondition.MapPosition.index)
                {
                    return false;
                }
            }
            if (expectedCondition.CharacterKind.HasValue)
            {
                if (expectedCondition.CharacterKind.Value != actualCondition.CharacterKind)
                {
                    return false;
                }
            }
            if (expectedCondition.PoseName.HasValue)
            {
                if (expectedCondition.PoseName.Value.GetName() != actualCondition.PoseName)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
