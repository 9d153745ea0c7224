/*
 * Binds the gacha scene's buttons and coin text to shared models. The buy button is disabled
 * during the tutorial. The gacha button's interactable state follows
 * TutorialModel.GachaButtonAvailale for each tutorial step, and the text mirrors the player's
 * gacha point property. All subscriptions end when this GameObject is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TMPro;
using System;

namespace Telrinia
{
    public class GachaSceneUICanvasController : MonoBehaviour
    {
        [SerializeField] public Button BuyGachaPointButton;
        [SerializeField] public Button GachaButton;
        [SerializeField] public Text GachaPointText;
        // Start is called before the first frame update
        void Start()
        {
            TutorialModel.GetIsInTutorialBehaviorObservable()
                .Subscribe(inTutorial =>
                {
                    BuyGachaPointButton.interactable = !inTutorial;
                })
                .AddTo(gameObject);
            TutorialModel.GetTutorialStepBehaviorObservable()
                .Subscribe(tutorialStep =>
                {
                    // Re-evaluated on every tutorial step emission, so the button follows tutorial
                    // progress without any polling.
                    GachaButton.interactable = TutorialModel.GachaButtonAvailale(tutorialStep);
                })
                .AddTo(gameObject);
            // Any OnNext on this property, for example the balance fetch or a successful draw in
            // GachaSceneController, updates the text. ObserveOnMainThread keeps that write on the
            // main thread.
            EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty
                .ObserveOnMainThread()
                .Subscribe(point =>
                {
                    GachaPointText.text = point.ToString();
                })
                .AddTo(gameObject);
            BuyGachaPointButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    SceneUtils.GoPurchaseScene();
                })
                .AddTo(gameObject);
        }
    }
}
