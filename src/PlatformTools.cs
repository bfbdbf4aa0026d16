/*
 * Wraps Android calls for the rate-us link. Current returns the Unity player's activity on Android
 * and null elsewhere, so getPackageName and OnRateUs rely on running on Android.
 */
using UnityEngine;

public class PlatformTools
{
    public static AndroidJavaObject Current()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return activity;
        }

        return null;
    }

    public static string getPackageName()
    {
        return Current().Call<string>("getPackageName");
    }

    public static void OnRateUs()
    {
        Application.OpenURL("market://details?id=" + getPackageName()); 
    }
}
