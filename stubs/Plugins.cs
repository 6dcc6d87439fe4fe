// Stand-ins for the game's plug-ins: the on-screen touch button (ETCButton), the analytics plug-in
// (GoogleAnalyticsV4) and the ad network (ManagerAds). No ads or analytics are sent from here.
using UnityEngine;

public class ETCButton : MonoBehaviour
{
    public bool activated = true;
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Debug.Log("Screen: " + title);
    }
}

public static class ManagerAds
{
    public static void ShowBanner()
    {
    }

    public static void HideBanner()
    {
    }

    public static void ShowFull()
    {
    }
}
