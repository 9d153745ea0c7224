// Stand-in for a web view plugin object (unity-webview's WebViewObject): nothing is shown; it keeps
// the page it was asked to open and whether it is visible, and records every URL in OpenedUrls.
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public static readonly List<string> OpenedUrls = new List<string>();

    public string Url { get; private set; }
    public bool Visible { get; private set; }

    public void LoadURL(string url)
    {
        Url = url;
        OpenedUrls.Add(url);
    }

    public void SetVisibility(bool visibility)
    {
        Visible = visibility;
    }
}
