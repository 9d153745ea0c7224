/*
 * Shows the title and opens the URL that WebViewSetting holds, then makes the web view visible.
 * The back button only pushes true to WebViewSetting's observer, so whoever subscribes there
 * chooses the next scene; the subscription ends with this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    /// <summary>
    /// WebViewScene の制御。WebViewSetting のタイトルを表示して URL を開き、戻るボタンで設定された遷移先へ戻る。
    /// </summary>
    public class WebViewSceneController : MonoBehaviour
    {
        public Text TitleText;
        public WebViewObject WebViewObject;
        public Button BackButton;

        void Start()
        {
            TitleText.text = WebViewSetting.GetTitle();
            WebViewObject.LoadURL(WebViewSetting.GetUrl());
            WebViewObject.SetVisibility(true);

            BackButton.OnClickAsObservable()
                .Subscribe(_ => { WebViewSetting.GetBackButtonClickObserver().OnNext(true); })
                .AddTo(gameObject);
        }
    }
}
