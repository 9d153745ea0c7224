// Stand-in for the VAMP rewarded-video plugin for Unity. No video is played: load() makes an ad ready
// and show() plays the ready ad to the end. Like the plugin, it answers by SendMessage to the object
// given to initVAMP, on the next frame: VAMPDidReceive after a load; VAMPDidComplete then VAMPDidClose
// after a show; VAMPDidFail when show() finds no ready ad. Every call is recorded.
using System.Collections.Generic;
using UnityEngine;

public static class VAMPUnitySDK
{
    private static GameObject _listener;
    private static bool _ready;
    private static bool _loading;

    // Every call the game made, by method name, in order.
    public static readonly List<string> Calls = new List<string>();

    public static string PlacementId { get; private set; }
    public static int ShownCount { get; private set; }
    public static int CompletedCount { get; private set; }

    public static void initVAMP(GameObject obj, string placementId)
    {
        Calls.Add("initVAMP");
        _listener = obj;
        PlacementId = placementId;
    }

    public static bool isReady()
    {
        return _ready;
    }

    public static void load()
    {
        Calls.Add("load");
        if (_ready || _loading) return;
        _loading = true;
        UnityStandIn.NextFrame.Post(() =>
        {
            _loading = false;
            _ready = true;
            SendToGame("VAMPDidReceive", PlacementId);
        });
    }

    public static void show()
    {
        Calls.Add("show");
        if (!_ready)
        {
            UnityStandIn.NextFrame.Post(() => SendToGame("VAMPDidFail", "no ad is ready"));
            return;
        }

        _ready = false;
        ShownCount++;
        UnityStandIn.NextFrame.Post(() =>
        {
            CompletedCount++;
            SendToGame("VAMPDidComplete", PlacementId);
            SendToGame("VAMPDidClose", PlacementId);
        });
    }

    private static void SendToGame(string method, string message)
    {
        if (_listener != null) _listener.SendMessage(method, message);
    }
}
