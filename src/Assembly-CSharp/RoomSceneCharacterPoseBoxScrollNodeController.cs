/*
 * Shows one pose in the pose list using the character's animator. The image starts transparent,
 * then a coroutine loads the animator controller and sets the pose's bool parameter. After one
 * physics step, it reveals the image in white, or in black as a silhouette when the pose is
 * locked.
 */
using System.Collections;
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneCharacterPoseBoxScrollNodeController : MonoBehaviour
    {
        public SpriteRenderer PoseImage;
        public Animator PoseImageAnimator;

        public void Setup(CharacterMasterData characterMasterData, bool isAvailable, CharacterTypePoseMasterData poseType)
        {
            SetImage(isAvailable, characterMasterData, poseType);
        }

        private void SetImage(bool isAvailable, CharacterMasterData characterMasterData, CharacterTypePoseMasterData poseType)
        {
            // 切り替わるまで、真っ黒で表示されるのはみっともないので、非アクティブ化しておく。
            PoseImage.color = Color.clear;

            // A locked pose is drawn with the Idle pose name, so its silhouette does not reveal
            // the locked pose itself; an unlocked pose uses its own name.
            var poseName = CharacterPoseMaster.Find(CharacterPoseMasterType.Idle).PoseName;

            if (isAvailable)
            {
                poseName = CharacterPoseMaster.Find(poseType.Type).PoseName;
            }

            StartCoroutine(SetImageAfterActive(!isAvailable, characterMasterData.Type, poseName));
        }

        private IEnumerator SetImageAfterActive(bool isMask, CharacterMasterType characterTypeValue,
            string characterPoseName)
        {
            AssetBundleRequest req =
                TelriniaCommonsAssetsLoader.LoadAsyncCharacterAnimatorController(characterTypeValue);
            yield return req;

            var animatorController = req.asset as RuntimeAnimatorController;
            // If the controller does not load, the image stays transparent.
            if (animatorController != null)
            {
                // The parameter name is "Is" plus the pose name, so a pose named X sets the bool
                // IsX.
                PoseImageAnimator.runtimeAnimatorController = animatorController;

                // ここで poseType に応じて set を true にする
                PoseImageAnimator.SetBool("Is" + characterPoseName, true);

                // ポーズが有効化されていない場合、真っ黒が表示される
                yield return new WaitForFixedUpdate();
                PoseImage.color = isMask ? Color.black : Color.white;
            }
        }
    }
}
