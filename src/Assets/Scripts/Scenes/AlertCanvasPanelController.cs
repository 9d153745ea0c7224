/*
 * Holds the alert panel's text and three buttons and turns their clicks into two streams. The Yes
 * and No buttons feed the yes/no stream, and the lone Yes button feeds the yes stream. ShowYesNo
 * and ShowYes set the text and show only the buttons for their mode, so only one stream can fire
 * at a time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace Telrinia
{
    public class AlertCanvasPanelController : MonoBehaviour
    {
        // UI
        public Button NoButton;
        public Text Text;
        public Button YesButton;
        public Button YesOnlyButton;

        // Subjects
        public readonly Subject<AlertYesClickType> ButtonYesClickEvent = new Subject<AlertYesClickType>();
        public readonly Subject<AlertYesNoClickType> ButtonYesNoClickEvent = new Subject<AlertYesNoClickType>();

        void Start()
        {
            // Buttons
            YesButton.OnClickAsObservable().Subscribe(_ => { ButtonYesNoClickEvent.OnNext(AlertYesNoClickType.YES); })
                .AddTo(gameObject);
            NoButton.OnClickAsObservable().Subscribe(_ => { ButtonYesNoClickEvent.OnNext(AlertYesNoClickType.NO); })
                .AddTo(gameObject);
            YesOnlyButton.OnClickAsObservable().Subscribe(_ => { ButtonYesClickEvent.OnNext(AlertYesClickType.YES); })
                .AddTo(gameObject);
        }

        public void ShowYesNo(string text)
        {
            gameObject.SetActive(true);
            Text.text = text;
            YesButton.gameObject.SetActive(true);
            NoButton.gameObject.SetActive(true);
            // Hides the single Yes button so that only the yes/no stream can fire.
            YesOnlyButton.gameObject.SetActive(false);
        }

        public void ShowYes(string text)
        {
            gameObject.SetActive(true);
            Text.text = text;
            YesButton.gameObject.SetActive(false);
            NoButton.gameObject.SetActive(false);
            // Hides the Yes/No pair so that only the yes stream can fire.
            YesOnlyButton.gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
