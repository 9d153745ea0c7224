using System;
using UniRx;

namespace Telrinia
{
    public class WebViewSetting
    {
        #region インスタンス設定用の内容

        private static WebViewSetting Instance = new WebViewSetting();
        private WebViewSetting() { }

        #endregion

        private string _title = "デフォルト";
        private string _url = "https://app-help.example/help-app/";
        private IObserver<bool> _backbuttonClickObserver;

        private static string GetUrlByAppendingDateTimeSuffix(string url)
        {
            if (string.IsNullOrEmpty(url)) return string.Empty;
            var uriBuilder = new UriBuilder(url);
            var appendQuery = "request_datetime=" + DateTime.UtcNow.ToString("yyyyMMddHH");
            if (string.IsNullOrEmpty(uriBuilder.Query))
            {
                uriBuilder.Query = appendQuery;
            }
            else
            {
                uriBuilder.Query = uriBuilder.Query.Substring(1) + "&" + appendQuery;
            }
            return uriBuilder.Uri.AbsoluteUri;
        }

        public static void Set(string title, string url, IObserver<bool> backButtonClickObserver)
        {
            Instance._title = title;
            Instance._url = GetUrlByAppendingDateTimeSuffix(url);
            Instance._backbuttonClickObserver = backButtonClickObserver;
        }
        
        public static string GetTitle()
        {
            return Instance._title;
        }

        public static string GetUrl()
        {
            return Instance._url;
        }

        public static IObserver<bool> GetBackButtonClickObserver()
        {
            return Instance._backbuttonClickObserver;
        }
    }
}
