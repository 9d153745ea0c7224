/*
 * Sets the draw order of room objects by their vertical position. It collects the objects tagged
 * Character, Enemy, DropItem, MapObject and MovingPoint, and sorts them from highest Y down. Each
 * run of objects sharing a Y gets the next rising order. GetY supplies the sort key, asking the
 * controllers of map objects and moving points for their own value.
 */
using UnityEngine;
using System.Linq;

namespace Telrinia
{
    /// <summary>
    /// ルーム画面用のメソッドを集めたやつ
    /// </summary>
    public static class RoomSceneUtils
    {
        /// <summary>
        /// Y座標に応じて各オブジェクトの表示順を設定する
        /// </summary>
        public static void CalcAndFittingObjectsOrder()
        {
            // すべてのObject(わんにゃいと、こあくもん、アイテム、マップオブジェクト、移動ポイント)を取得し、リストに詰める。
            var characters = GameObject.FindGameObjectsWithTag("Character");
            var enemies = GameObject.FindGameObjectsWithTag("Enemy");
            var dropItems = GameObject.FindGameObjectsWithTag("DropItem");
            var mapObjects = GameObject.FindGameObjectsWithTag("MapObject");
            var movingPoints = GameObject.FindGameObjectsWithTag("MovingPoint");
            var targetList = new System.Collections.Generic.List<GameObject>();
            targetList.AddRange(characters);
            targetList.AddRange(enemies);
            targetList.AddRange(dropItems);
            targetList.AddRange(mapObjects);
            targetList.AddRange(movingPoints);

            // リスト化したオブジェクトのY座標を使って一番上のオブジェクトから順にOrderを採番していく
            float lastY = 0.0f;
            // Orders rise in steps of 20, so the top row usually gets 20, the next 40, and so on.
            // Because lastY starts at 0, a topmost object with Y within 0.001 of 0 keeps order 0.
            var order = 0;
            // 一番上にあるものから順に取得する
            foreach (var o in targetList
                .OrderByDescending(x => GetY(x))
                .ToList())
            {
                var newy = GetY(o);
                // Yが変わっていればOrderを加算（横並びに表示される場合、増やさない）
                if (System.Math.Abs(lastY - newy) > 0.001f)
                {
                    order += 20;
                }

                // Each tagged object must carry the controller that matches its tag. Only these
                // five tags are ever collected.
                switch (o.tag)
                {
                    case "Character":
                        {
                            o.GetComponent<RoomSceneCharacterController>().SetOrder(order);
                        }
                        break;
                    case "Enemy":
                        {
                            o.GetComponent<RoomSceneEnemyController>().SetOrder(order);
                        }
                        break;
                    case "DropItem":
                        {
                            o.GetComponent<RoomSceneDropItemController>().SetOrder(order);
                        }
                        break;
                    case "MapObject":
                        {
                            o.GetComponent<RoomSceneMapObjectController>().SetOrder(order);
                        }
                        break;
                    case "MovingPoint":
                        {
                            o.GetComponent<RoomSceneMovingPointController>().SetOrder(order);
                        }
                        break;
                }

                // 次のループに向けて内容を更新しておく
                lastY = newy;
            }
        }

        /// <summary>
        /// ソートに使うY座標を取得する。
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private static float GetY(GameObject x)
        {
            // Map objects and moving points provide their own sort Y. Every other object uses
            // localPosition.y, which is measured in its parent's local space.
            if (x.tag == "MapObject")
            {
                return x.GetComponent<RoomSceneMapObjectController>().GetYForOrder();
            }
            else if (x.tag == "MovingPoint")
            {
                return x.GetComponent<RoomSceneMovingPointController>().GetYForOrder();
            }
            else
            {
                return x.transform.localPosition.y;
            }
        }
    }
}
