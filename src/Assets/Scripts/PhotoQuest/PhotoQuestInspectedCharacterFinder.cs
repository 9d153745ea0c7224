/*
 * Turns the characters inside a world-space rectangle into inspection records for quest matching.
 * A box cast gathers the character controllers under the rectangle. A smaller body box per
 * character then decides whether it really counts as in frame. Only characters holding a pose at a
 * map position known to the given map become records, carrying their position, pose, kind and map
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Eppy;

namespace Telrinia
{
    public static class PhotoQuestInspectedCharacterFinder
    {
        /// <summary>
        /// 指定した大きさのレイキャストを行い、検出したキャラクターからキャラクター情報を作ります。
        /// </summary>
        public static List<PhotoQuestCharacterInspectionCondition> GetPhotoQuestCharacterInspectionConditions(
            MapType mapType,
            Rect raycastRect,
            PhotoQuestFrameInfo frameInfo
        )
        {
            
            var foundCharacterControllers = FindCharacterControllersByBoxRaycast(raycastRect);
            var foundCharacterControllersInFrame = FindCharacterControllersWithinFrameRangeFrom(foundCharacterControllers, raycastRect, frameInfo);

            // The frame test upstream is lazy, so it runs here, once per found character, when
            // ToList enumerates.
            return foundCharacterControllersInFrame
                .Where(x => x.entityModel.HoldingPose())
                // keep mapPosition
                .Select(x => Tuple.Create(x, mapType.GetPostionOrNullAt(x.entityModel.MapPositionIndexSubject)))
                .Where(tuple => tuple.Item2 != null)
                .Select(tuple => new PhotoQuestCharacterInspectionCondition
                {
                    CharacterController = tuple.Item1,
                    WorldPosition = tuple.Item1.gameObject.transform.position,
                    PoseName = tuple.Item1.entityModel.HoldingPoseName(),
                    CharacterKind = tuple.Item1.entityModel.GetEntity().CharactertTypeValue.GetKind(),
                    MapPosition = tuple.Item2
                })
                .ToList();
        }

        // フレーム内に見切れている可能性があるので、大きくめにレイキャストを飛ばす
        private static IEnumerable<RoomSceneCharacterController> FindCharacterControllersByBoxRaycast(Rect raycastRect)
        {
            // With a zero direction the cast does not travel, so it returns the colliders
            // overlapping the box where it stands. Hits without a character controller are
            // dropped.
            var hits = Physics2D.BoxCastAll(raycastRect.center, raycastRect.size, 0, Vector2.zero);
            return hits
                .Select(y => y.collider.gameObject.GetComponent<RoomSceneCharacterController>())
                .Where(y => y != null)
                .ToList();
        }

        // レイキャシトで検出したキャラクターの中でかぶりを排除して、かぶらないキャラクター一覧を作る
        private static IEnumerable<RoomSceneCharacterController> FindNonOverlappingCharacterControllersFrom(IEnumerable<RoomSceneCharacterController> foundCharacterControllers)
        {
            var overlapChecked = new List<RoomSceneCharacterController>();
            foreach (var foundCharacterController in foundCharacterControllers)
            {
                var isOverlappingCharacter =
                    overlapChecked.Exists(characterController => {
                        var aPos = characterController.gameObject.transform.position;
                        var bPos = foundCharacterController.gameObject.transform.position;
                        var dx = Mathf.Abs(aPos.x - bPos.x);
                        var dy = Mathf.Abs(aPos.y - bPos.y);
                        return dx <= 0.5 || dy <= 0.5;
                    });
                    if (isOverlappingCharacter) {continue;}
                    overlapChecked.Add(foundCharacterController);
            }
            return overlapChecked;
        }

        private static IEnumerable<RoomSceneCharacterController> FindCharacterControllersWithinFrameRangeFrom(
            IEnumerable<RoomSceneCharacterController> foundCharacterControllers,
            Rect raycastRect,
            PhotoQuestFrameInfo frameInfo
        )
        {
            // A character counts when a box one third of its full size, centered half a character
            // height above its transform, overlaps the search rectangle. With a size of (3,6) at
            // (10,0), the box is 1 by 2 centered at (10,3), spanning x 9.5 to 10.5 and y 2 to 4.
            return foundCharacterControllers.Where(controller => {
                var characterRectSize = new Vector2(
                    frameInfo.CharacterWorldSpaceSize.x / 3,
                    frameInfo.CharacterWorldSpaceSize.y / 3
                );
                var characterPos = controller.gameObject.transform.position;
                characterPos.y += frameInfo.CharacterWorldSpaceSize.y / 2;
                var characterRect = new Rect().SetSizeAndCenter(characterRectSize, characterPos);
                return raycastRect.Overlaps(characterRect);
            });
        }
    }
}
