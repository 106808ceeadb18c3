// i-mobile 広告 SDK の代わり（スタンドイン）。広告サービスは作り直さず、通信もしない。
// show はインタースティシャル広告を出したことを1行表示するだけ。
using System;

/// <summary>
/// Every method here has an empty body except show, which only writes one console line with the
/// spot id; the tests look for that line after boot.
/// </summary>
public static class IMobileSdkAdsUnityPlugin
{
    public static void registerFullScreen(string publisherId, string mediaId, string spotId)
    {
    }

    public static void addObserver(string gameObjectName)
    {
    }

    public static void start(string spotId)
    {
    }

    public static void show(string spotId)
    {
        Console.WriteLine("AD: interstitial shown (" + spotId + ")");
    }
}
