// Stand-in for the AdGeneration (ADG) banner plugin for Unity. No ad is drawn: it keeps the banner's
// settings and state (initialised, visible, loads) and records every call. Like the plugin, it
// answers by SendMessage to the object named MessageObjName on the next frame: each load is
// received ("ADGReceiveAd").
using System.Collections.Generic;
using UnityEngine;

public static class ADGUnitySDK
{
    public static string IOSLocationID;
    public static string AndroidLocationID;
    public static string AdType;
    public static float X;
    public static float Y;
    public static bool IsIOSEasyPosition;
    public static string Horizontal;
    public static string Vertical;
    public static int[] Margin;
    public static string MessageObjName;
    public static bool Hidden;

    // Every call the game made, by method name, in order.
    public static readonly List<string> Calls = new List<string>();

    public static bool IsInitialized { get; private set; }
    public static bool IsVisible { get; private set; }
    public static int LoadCount { get; private set; }
    public static int ReceivedCount { get; private set; }

    public static void initADG()
    {
        Calls.Add("initADG");
        IsInitialized = true;
        IsVisible = !Hidden;
        Load();
    }

    public static void loadADG()
    {
        Calls.Add("loadADG");
        if (!IsInitialized) return;
        Load();
    }

    public static void showADG()
    {
        Calls.Add("showADG");
        if (!IsInitialized) return;
        IsVisible = true;
        Hidden = false;
    }

    public static void hideADG()
    {
        Calls.Add("hideADG");
        if (!IsInitialized) return;
        IsVisible = false;
        Hidden = true;
    }

    public static void finishADG()
    {
        Calls.Add("finishADG");
        IsInitialized = false;
        IsVisible = false;
    }

    public static bool canCallADG()
    {
        return IsInitialized;
    }

    public static void changeMarginADG(int[] margin)
    {
        Calls.Add("changeMarginADG");
        Margin = margin;
    }

    public static void changeLocationADG(float x, float y)
    {
        Calls.Add("changeLocationADG");
        X = x;
        Y = y;
    }

    private static void Load()
    {
        LoadCount++;
        UnityStandIn.NextFrame.Post(() =>
        {
            if (!IsInitialized) return;
            ReceivedCount++;
            SendToGame("ADGReceiveAd", "ad received");
        });
    }

    private static void SendToGame(string method, string message)
    {
        if (string.IsNullOrEmpty(MessageObjName)) return;
        var target = GameObject.Find(MessageObjName);
        if (target != null) target.SendMessage(method, message);
    }
}
