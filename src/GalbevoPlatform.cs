/*
 * Static gateway for ads, purchases and device queries. Most methods are empty or return fixed
 * values: false for the ad state checks, true for IsNetworkOk, and "11" for the ID and storage
 * root. ShowFeatureviewRect, HideFeatureview and Purchase pass through to Adunion4Unity, and
 * Purchase also registers a payment callback.
 */
using UnityEngine;

public class GalbevoPlatform
{
    public static int LAND_BOTTOM = 1;
    public static int LAND_BOTTOM_LEFT = 2;
    public static int LAND_TOP_RIGHT = 3;

    public static int PORT_BOTTOM = 11;
    public static int PORT_TOP = 12;

    public static bool IsFullScreenSmallIsReady()
    {
        return false;
    }

    public static bool IsFullScreenSmallIsShowing()
    {
        return false;
    }

    public static bool IsFullScreenShowing()
    {
        return false;
    }

    //退出广告
    public static void ShowExitAds() { }

    public static void HideExitAds()
    {
    }

    //Banner广告
    public static void ShowAds() { }

    public static void HideAds()
    {
    }

    //推荐墙
    public static void ShowFeatureview() { }

    public static void ShowFeatureviewRect(int type) 
    {
        Adunion4Unity.Instance.ShowBanner ("8");
    }

    public static void HideFeatureview()
    {
        Adunion4Unity.Instance.HiddenVideoIcon();
        Adunion4Unity.Instance.CloseBanner();
    }

    //内购
    public static void Purchase(int id) {
        // Pay starts the purchase for this id, then UIManager's A_PayBack is handed to
        // AdPayCallback as its callback.
        Adunion4Unity.Instance.Pay(id);
        AdPayCallback.Instance.SetCallback(SingletonObject<UIManager>.Instance.A_PayBack);
    }

    /// <summary>
    /// Callers always see the network as available.
    /// </summary>
    public static bool IsNetworkOk()
    {
        return true;
    }

    //获取唯一ID
    public static string GetUuid() {
        return "11";
    }

    public static string GetStorageRoot() {
        return "11";
    }

    //好评
    public static void Rate(string packageName)
    {
    }

    public static void MoreGames()
    {
    }

    public static void GetTime()
    {
    }

    public static void ClearNotification()
    {
    }

    public static void ShowQuests()
    {
    }

    public static void UpdateQuest(string eventId, int incr)
    { }
}
