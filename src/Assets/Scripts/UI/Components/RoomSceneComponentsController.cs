/*
 * Static lookups that let room-scene scripts reach UI controllers and objects without holding
 * references. Most helpers go through Find, which locates the object named SceneComponents and
 * reads the canvas controller or PowerStone fields assigned on it. The tag and path helpers search
 * the scene directly instead.
 */
using UnityEngine;

namespace Telrinia
{
	/// <summary>
	/// プレハブに取り付けられている特定のGameObject、Clip等はここから取得する
	/// </summary>
	public class RoomSceneComponentsController : MonoBehaviour
	{
		public RoomSceneUICanvasController UiCanvasController;

		public GameObject PowerStone;

		/// <summary>
		/// Sceneの読み込みが完了している前提で取得する
		/// </summary>
		public static RoomSceneComponentsController Find()
		{
			// Searches the scene on every call, so each helper below repeats the search.
			// GameObject.Find skips inactive objects, so the SceneComponents holder must be active
			// when this runs.
			return GameObject.Find("SceneComponents").GetComponent<RoomSceneComponentsController>();
		}

		public static RoomSceneCharacterDetailBoxController FindCharacterDetailBoxController()
		{
			return Find().UiCanvasController.CharacterBox.GetComponent<RoomSceneCharacterDetailBoxController>();
		}

		public static RoomSceneCharacterPoseBoxController FindCharacterPoseBoxController()
		{
			return Find().UiCanvasController.CharacterPoseBox.GetComponent<RoomSceneCharacterPoseBoxController>();
		}

		public static RoomSceneCharacterHomeBoxController FindCharacterHomeBoxController()
		{
			return Find().UiCanvasController.CharacterHomeBox.GetComponent<RoomSceneCharacterHomeBoxController>();
		}

		public static RoomSceneUIPopupsController FindRoomSceneUIPopupsController()
		{
			return Find().UiCanvasController.UIPopups.GetComponent<RoomSceneUIPopupsController>();
		}

		public static GameObject FindUIsGameObject()
		{
			return Find().UiCanvasController.UIs;
		}

		public static GameObject FindPowerStoneGameObject()
		{
			return Find().PowerStone;
		}

		public static GameObject[] FindHPBars()
		{
			// Returns the objects carrying the tag at the moment of the call, so bars created
			// later need a new call. When none exist it returns an empty array.
			return GameObject.FindGameObjectsWithTag("HPBar");
		}

		public static GameObject[] FindCharacterFukidashis()
		{
			return GameObject.FindGameObjectsWithTag("CharacterFukidashi");
		}

		public static RoomDamagePopUpTextGenerator GetRoomDamagePopUpTextGenerator()
		{
			// The leading slash limits the search to a root-level object named BattleDamageCanvas.
			// A child object with the same name does not match.
			return GameObject.Find("/BattleDamageCanvas")
				.GetComponent<RoomDamagePopUpTextGenerator>();
		}
	}
}
