/*
 * Links the game to Android native code for ads, splash, toasts, picture sharing and quitting, and
 * to the Facebook SDK for link sharing and app events. Awake looks up the Java objects only on
 * Android, so elsewhere every native call is skipped and IsAdPlayable returns false. Native-side
 * results come back through the On* methods, which drive a banner reload loop and fire the one
 * pending video callback. Interstitial placements are tracked by their index in interstitialIds,
 * with one bit per index in cacheTag.
 */
using UnityEngine;
using Facebook.Unity;
using System;
using DG.Tweening;
using System.Collections.Generic;

public class AppUtils : MonoBehaviour
{  
    /// <summary>
    /// Receives true when the rewarded video reported an impression, false when it closed first or
    /// could not be shown.
    /// </summary>
    public delegate void ADEventDelegate(bool state);
    public const string DEATH_VIDEO_ID = "13151_99322";
    public const string GAME_BANNER_ID = "13151_94881";

    public const string GAME_OVER_INTERSTITIAL_ID = "13151_38668";
    public const string GAME_OVER_ONE_INTERSTITIAL_ID = "13151_91724";
    public const string GAME_OVER_TWO_INTERSTITIAL_ID = "13151_15150";
    public const string GAME_OVER_Three_INTERSTITIAL_ID = "13151_73846";
    public const string GAME_OVER_Four_INTERSTITIAL_ID = "13151_46100";

    /// <summary>
    /// Holds only the callback of the latest ShowVideoAD call, since it is assigned rather than
    /// added to, and is cleared once it has fired.
    /// </summary>
    public event ADEventDelegate OnADEvent;
    public static AppUtils Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Set only on Android in Awake; on other platforms it stays null and the native calls that
    /// check it do nothing.
    /// </summary>
    private AndroidJavaObject batActivity;
    private AndroidJavaClass statisticManager;
    private AndroidJavaClass adController;


    public bool showBanner;
    public bool hasCache;

    private bool hideSplash = false;

    /// <summary>
    /// One bit per interstitialIds index; ShowView clears a placement's bit after showing it, and a
    /// clear bit makes CheckInterstritial load that placement again.
    /// </summary>
    private long cacheTag;

    private static AppUtils _instance;


    private List<string> interstitialIds;


    public AppUtils()
    {
        // The order of this list fixes the index each interstitial placement has in
        // CheckInterstritial and in cacheTag, from 0 to 4.
        List<string> ids = new List<string>();
        ids.Add(GAME_OVER_INTERSTITIAL_ID);
        ids.Add(GAME_OVER_ONE_INTERSTITIAL_ID);
        ids.Add(GAME_OVER_TWO_INTERSTITIAL_ID);
        ids.Add(GAME_OVER_Three_INTERSTITIAL_ID);
        ids.Add(GAME_OVER_Four_INTERSTITIAL_ID);
        this.interstitialIds = ids;
    }


    void Awake()
    {
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            batActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            adController = new AndroidJavaClass("com.melvelin.AdController");
        }

        _instance = this;
    }

    void Start()
    {
        _instance = this;
        // Gives the GameObject a fixed name, so code that finds it by name does not depend on how
        // it was named in the scene.
        name = "AppUtils";

		LoadAd(DEATH_VIDEO_ID);

		// When the SDK is not ready yet, the GameRun event is logged from InitCallback instead,
		// because Log skips events until initialization is done.
		if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
            Log("GameRun");
        }
    }

    void Update()
    {

    }

    public void LoadGameBanner()
    {
        LoadAd(GAME_BANNER_ID);
    }

    public void HideSplash()
    {
        // The flag makes the native hideSplash call happen at most once, however often this is
        // called.
        if (batActivity != null && hideSplash==false)
        {
            hideSplash=true;
            batActivity.Call("hideSplash");
        }
    }

    public void OnAnimationEnd(string msg)//动画播放完成
    {
        Debug.LogError("CommercializeSDK: OnAnimationEnd");
        MainMenuView.Instance.loadHomePageAnimation();
    }

    public void CheckInterstritial(int order)
    {
        // Loads the placement at this index only when its bit is clear; an index outside 0 to 4
        // throws from the list indexer.
        if (!GetCacheTag(order))
        {
            LoadAd(interstitialIds[order]);
        }
    }

    private void SetCacheTag(int tag, bool state)
    {
        if (state)
        {
            // For tag 2, true ORs in 4 (binary 100) and false ANDs with the complement of 4,
            // leaving the other bits unchanged.
            cacheTag |= 1 << tag;
        }
        else
        {
            cacheTag &= ~(1 << tag);
        }
    }

    private bool GetCacheTag(int order)
    {
        return (cacheTag & 1 << order) == 0 ? false : true;
    }

    public void ShowVideoAD(string placementId, ADEventDelegate adEvent)
    {
        OnADEvent = adEvent;
        // Without a playable ad, the callback is told false at once and cleared, so the caller
        // never waits for a native reply.
        if (IsAdPlayable(placementId))
        {
            ShowView(placementId, 4);
        }
        else
        {
            if (OnADEvent != null)
            {
                OnADEvent(false);
                OnADEvent = null;
            }
        }

    }

    public bool IsAdPlayable(string placementId)
    {
        bool isPlayable = false;
        if (adController != null)
        {
            isPlayable = adController.CallStatic<bool>("isAdPlayable", new object[] { placementId });
        }
        return isPlayable;
    }

    public void LoadAd(string placementId)
    {
        if (adController != null)
        {
            // The banner is hidden before it reloads, so OnAdLoaded can show the new one.
            if (placementId.Equals(GAME_BANNER_ID))
            {
                HideView(GAME_BANNER_ID);
            }
            adController.CallStatic("loadAd", new object[] { placementId });
        }
    }

    public void OnError(string placementId)//加载失败
    {
        // A failed banner load is retried after 10 seconds, but only while showBanner is set.
        if (placementId.Equals(GAME_BANNER_ID) && showBanner)
        {
            Invoke("LoadGameBanner", 10f);
        }
    }

    public void OnRewardedVideoClosed(string placementId)//关闭
    {
        if (OnADEvent != null)
        {
            // Only the death video settles the callback; whichever of close or impression arrives
            // first wins, because each clears OnADEvent after firing.
            if (placementId.Equals(DEATH_VIDEO_ID))
            {
                OnADEvent(false);
                OnADEvent = null;
            }
        }
    }

    public void OnLoggingImpression(string placementId)//成功播放
    {
        if (OnADEvent != null)
        {
            if (placementId.Equals(DEATH_VIDEO_ID))
            {
                OnADEvent(true);
                OnADEvent = null;
            }
        }
    }

    public void OnAdLoaded(string placementId)//加载成功
    {
       
        if (placementId.Equals(GAME_BANNER_ID) && showBanner)
        {
            ShowView(GAME_BANNER_ID,3);
            // Each shown banner schedules the next load in 30 seconds, which keeps the banner
            // refreshing for as long as showBanner stays set.
            Invoke("LoadGameBanner", 30f);
        }
    }

    public void ShowView(string placementId,int type)
    {
        if (adController != null)
        {
             adController.CallStatic("showAd", new object[] { placementId , type});
            // Clearing the bit marks this interstitial as used, so the next CheckInterstritial for
            // its index loads it again.
            if (interstitialIds.Contains(placementId))
            {
                SetCacheTag(interstitialIds.IndexOf(placementId), false);
            }
        }
    }

    public void HideView(string placementId)
    {
        if (adController != null)
        {
            adController.CallStatic("hideView", new object[] { placementId});
        }
    }

    public void Share()
    {
        FB.ShareLink(
           new Uri("https://play.google.com/store/apps/details?id=com.galrera.angryballs"),
           "Angry Balls 2",
           "WOW! I just get unbelievable combos in Angry Balls 2!  Try to challenge!"
           );
    }

    public void SharePic(string path)
    {
        if (batActivity != null)
        {
            batActivity.Call("sharePic", new object[] { path});
        }
        // The share event is logged even when there is no native activity to share through.
        Analysis.LogGameEndShareEvent();
    }

    public void OnSharePicSuccess()
    {
        Debug.Log("OnSharePicSuccess");
        Analysis.LogGameEndShareSuccessEvent();
    }

    public void OnSharePicCancel()
    {
        Debug.Log("OnSharePicCancel");
    }

    public void OnSharePicError()
    {
        Debug.Log("OnSharePicError");
    }

    private void PerformClickHome()
    {
        if (batActivity != null)
        {
            batActivity.Call("quit");
        }
    }

    public void Quit()
    {
        // Stops a pending banner reload scheduled by OnAdLoaded or OnError before the app goes
        // away.
        CancelInvoke("LoadGameBanner");
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            PerformClickHome();
        }
        else
        {
            Application.Quit();
        }
    }

    public void SetBackground(bool isBackground)
    {
        if (adController != null)
        {
            adController.CallStatic("setBackground", new object[] { isBackground});
        }
    }

    public void Log(string name)
    {
        // Events sent before the Facebook SDK finishes initializing are dropped, not queued.
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(name);
        }
    }

    public void Log(string name, string remark)
    {
        if (FB.IsInitialized)
        {
            var eventData = new Dictionary<string, object>();
            eventData["remark"] = remark;
            FB.LogAppEvent(name, null, eventData);
        }
    }

    public void ShowToast(string msg, int marginTop)
    {
        if (batActivity != null)
        {
            batActivity.Call("showToast", new object[] { msg, marginTop });
        }
    }

    public void LogABTest(string ab)
    {
        if (adController != null)
        {
            adController.CallStatic("setABTest", new object[] { ab });
        }
    }


    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            Log("GameRun");
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool pause)
    {
    }
}
