/*
 * Routes rewarded-video ads to the game's UI screens. ShowUnityAds(string) remembers the caller's
 * reward key in lastKey, plays the ad through Adunion4Unity and registers UnityAdsFinish as the
 * completion callback. When the ad finishes, the key decides which screens get the reward, and
 * then all six screens are told ads are ready again. UnityAdsError and UnityAdsReady send the
 * error or ready state to those same six screens.
 */
using UnityEngine;
using belviren;

public class UnityAdsHelper : SingletonObject<UnityAdsHelper>
{

    public const string TYPE_DIAMOND = "TYPE_DIAMOND";
    public const string TYPE_SAVE = "TYPE_SAVE";
    public const string Type_GoldOrCashMainPage = "Type_GoldOrCashMainPage";
    public const string Type_GoldOrCashShop = "Type_GoldOrCashShop";
    public const string Type_GoldOrCashMode = "Type_GoldOrCashMode";
    public const string Type_Upgrade= "Type_Upgrade";
    public const string Type_Fix = "Type_Fix";

    public string lastKey;

    public bool isReady = false;


    public static int UNLIMIT = -1;

    public static void ShowUnityAds()
    {
    }    
     
    public static void ShowUnityAdsText ()
    {
    }
    
    static public bool IsUnityAdsReady ()
    {
        return true;
    }
    
    /// <summary>
    /// The key stays in lastKey until the next call or A_WatchVideo, so UnityAdsFinish reads the
    /// reward type of the last requested ad.
    /// </summary>
    public void ShowUnityAds(string key)
    {
        lastKey = key;
        ShowUnityAds();

        Adunion4Unity.Instance.ShowVideoAd("14");
        AdVedioCallBack.Instance.SetCallback(UnityAdsFinish);
    }

    public void UnityAdsError (string str)
    {
        UIMainPage.Instance.VideoAdsError();
        UIShop.Instance.VideoAdsError();
        UIMode.Instance.VideoAdsError();
        UIAssistant.Instance.VideoAdsError();
        UIPrompt.Instance.VideoAdsError();
        UIUpdate.Instance.VideoAdsError();
    }

    /// <summary>
    /// TYPE_DIAMOND and TYPE_SAVE have no branch here, so those keys only trigger the ready
    /// refresh. A null or empty lastKey skips everything, including that refresh.
    /// </summary>
    public void UnityAdsFinish(string str)
    {
        if (!string.IsNullOrEmpty(lastKey))
        {
            if (lastKey == Type_GoldOrCashMode || lastKey == Type_GoldOrCashMainPage || lastKey == Type_GoldOrCashShop)
            {
                UIPrompt.Instance.ShowVideoReward(lastKey);
            }
            if (lastKey == Type_Fix)
            {
                UIAssistant.Instance.VideoAdsPlayFinish();
                UIPrompt.Instance.VideoAdsPlayFinish();
            }
            if (lastKey == Type_Upgrade)
            {
                UIUpdate.Instance.VideoAdsPlayFinish();
            }
            // IsUnityAdsReady returns true unconditionally, so isReady is always true after a
            // finished ad.
            isReady = IsUnityAdsReady();
            RefreshReadyState();
        }
    }

    public void UnityAdsReady (string str)
    {
        isReady = true;
        RefreshReadyState();
    }
    
    private void RefreshReadyState ()
    {
        UIMainPage.Instance.VideoAdsReady();
        UIShop.Instance.VideoAdsReady();
        UIMode.Instance.VideoAdsReady();
        UIAssistant.Instance.VideoAdsReady();
        UIPrompt.Instance.VideoAdsReady();
        UIUpdate.Instance.VideoAdsReady();
        
    }
    
    
    
    /// <summary>
    /// The result-screen video: pays the race total (AdPayCallback.doubleCoin) once more as cash.
    /// </summary>
    public static void DoubleRewardCallBack(string str)
    {
        DataManager.Instance.dataPlayerInfo.AddCash(AdPayCallback.doubleCoin);
        // Zeroing after paying means a repeated callback adds 0 cash instead of paying twice.
        AdPayCallback.doubleCoin = 0;
    }

    public void UnityAdsStart(string str)
    {
    }

    public void A_WatchVideo(string str)
    {
        lastKey = str;
    }
}
