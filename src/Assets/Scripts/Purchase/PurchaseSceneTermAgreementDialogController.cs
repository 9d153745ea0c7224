/*
 * Shows a terms-agreement dialog with three buttons. Yes stores agreement in PlayerPrefs and hides
 * the dialog. No leaves for the room scene, and the third button opens the terms scene. The stored
 * flag is what IsTermAgreed checks later, so agreeing once keeps the dialog away on later visits.
 */
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class PurchaseSceneTermAgreementDialogController : UnityEngine.MonoBehaviour
    {
        public Button YesButton;
        public Button NoButton;
        public Button KiyakuButton;

        private const string DidTermAgreeKey = "DidTermAgreeKey";
        private const int DidTermAgreeValue = 1;

        private void AgreeTerm()
        {
            UnityEngine.PlayerPrefs.SetInt(DidTermAgreeKey, DidTermAgreeValue);
            // Save writes the preferences to disk at once, so the agreement persists even if the
            // app does not exit normally.
            UnityEngine.PlayerPrefs.Save();
        }

        public bool IsTermAgreed()
        {
            // GetInt returns 0 for a missing key, so a fresh install reads as not agreed.
            if (UnityEngine.PlayerPrefs.GetInt(DidTermAgreeKey) == DidTermAgreeValue)
            {
                return true;
            }

            return false;
        }

        // Start is called before the first frame update
        private void Start()
        {
            // AddTo ties each subscription to this GameObject, so they are disposed when it is
            // destroyed.
            KiyakuButton.OnClickAsObservable().Subscribe(_ => { SceneUtils.GoKiyakuScene(); }).AddTo(this.gameObject);
            YesButton.OnClickAsObservable().Subscribe(_ =>
            {
                AgreeTerm();
                Hide();
            }).AddTo(this.gameObject);
            NoButton.OnClickAsObservable().Subscribe(_ => { SceneUtils.GoRoomScene(); }).AddTo(this.gameObject);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
