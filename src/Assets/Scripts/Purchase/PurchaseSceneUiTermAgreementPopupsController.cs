/*
 * Finds the term-agreement dialog under the canvas's term popups object and sets its visibility
 * from the stored agreement flag. The dialog is shown when the user has not agreed and hidden
 * otherwise.
 */
namespace Telrinia
{
    public class PurchaseSceneUiTermAgreementPopupsController : UnityEngine.MonoBehaviour
    {
        public UnityEngine.GameObject TermAgreementDialogControllerGameObject;

        private static PurchaseSceneUiTermAgreementPopupsController Find()
        {
            return UiCanvasController.Find().UITermAgreementPopups
                .GetComponent<PurchaseSceneUiTermAgreementPopupsController>();
        }

        private static PurchaseSceneTermAgreementDialogController FindDialog()
        {
            return Find().TermAgreementDialogControllerGameObject
                .GetComponent<PurchaseSceneTermAgreementDialogController>();
        }

        public static void ShowTermAgreementDialogIfNeeds()
        {
            var dialog = FindDialog();
            if (!dialog.IsTermAgreed())
            {
                dialog.Show();
            }
            else
            {
                // Hiding explicitly also deactivates a dialog that is still active from an earlier
                // show.
                dialog.Hide();
            }
        }
    }
}
