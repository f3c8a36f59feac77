/*
 * Bridges Unity to Android Java code for ads, the splash screen, toasts, picture sharing, update
 * checks, logging and quitting. Awake stores the current activity and a static Java class, but
 * only on Android. Each native call is skipped when the handle it needs is null, so off Android
 * these calls do nothing, IsAdPlayable returns false and Quit falls back to Application.Quit. Ad
 * load results come back through OnError and OnAdLoaded, which pass them to the delegate given to
 * LoadAd.
 */
using System;
using UnityEngine;

/*
*	封装安卓方法，用于SDK初始化
*/

public class AdController : MonoBehaviour
{
    //声明单例
    private static AdController instance;
    
    /// <summary>
    /// The current Android activity, set only in Awake on Android. hideSplash, showToast, sharePic,
    /// quit and checkUpdate are called on it.
    /// </summary>
    private AndroidJavaObject batActivity;
    
    private AndroidJavaClass adController;
    
    //声明回调事件
    public delegate void ADEventDelegate(bool state);
    /// <summary>
    /// Holds one load callback. LoadAd assigns it instead of adding to it, so a result from an
    /// earlier load goes to whichever delegate was passed last, whatever placement it was for.
    /// </summary>
    public event ADEventDelegate OnADLoadEvent;
    
    public static AdController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Stays null until this Awake runs; if a second AdController wakes, it replaces the first.
        instance = this;
        // Renames the GameObject. The one-string callbacks below fit Unity's UnitySendMessage,
        // which finds its target object by name.
        name = "AppUtils";
        
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            batActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

            adController = new AndroidJavaClass("com.melvelin.AdController");
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void HideSplash()
    {
        if (batActivity != null)
        {
            batActivity.Call("hideSplash");
        }
    }

    //判断广告是否已加载
    public bool IsAdPlayable(string placementId)
    {
        bool state = false;
        if (adController != null)
        {
            // When the Java class handle is null, as off Android, the method keeps the default
            // false.
            state = adController.CallStatic<bool>("isAdPlayable", placementId);
        }
        return state;
    }

    public void LoadAd(string placementId, ADEventDelegate adEvent)
    {
        OnADLoadEvent = adEvent;
        if (adController != null)
        {
            adController.CallStatic("loadAd", placementId);
        }
    }
    
    //加载失败
    public void OnError(string placementId)
    {
        if (OnADLoadEvent != null)
        {
            OnADLoadEvent.Invoke(false);
        }   
    }

    public void OnRewardedVideoClosed(string placementId)
    {
        
    }

    public void OnLoggingImpression(string placementId)
    {
        
    }

    //加载成功
    public void OnAdLoaded(string placementId)
    {
        if (OnADLoadEvent != null)
        {
            OnADLoadEvent.Invoke(true);
        }
    }
    
    //ShowView 展示banner或横幅
    public void ShowView(string placementId, int type)
    {
        if (adController != null)
        {
            adController.CallStatic("showAd", placementId, type);
        }
    }
    
    //HideView
    public void HideView(string placementId)
    {
        if (adController != null)
        {
            adController.CallStatic("hideView", placementId);
        }
    }
    
    //CallToast
    public void ShowToast(String toast)
    {
        if (batActivity != null)
        {
            batActivity.Call("showToast", toast, 200);
        }
    }
    
    //分享图片
    public void SharePic(String path)
    {
        if (batActivity != null)
        {
            batActivity.Call("sharePic", path);
        }
    }
    
    //分享图片成功
    public void OnSharePicSuccess()
    {
        // Share outcomes are only logged and are not passed on to any caller.
        Debug.Log("OnSharePicSuccess");
    }
    
    //分享图片取消
    public void OnSharePicCancel()
    {
        Debug.Log("OnSharePicCancel");
    }
    
    //分享图片失败
    public void OnSharePicError()
    {
        Debug.Log("OnSharePicError");
    }

    //退出|回桌面
    public void Quit()
    {
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            // On Android, quitting calls the activity's quit method instead of Application.Quit.
            PerformClickHome();
        }
        else
        {
            Application.Quit();
        }
    }

    private void PerformClickHome()
    {
        if (batActivity != null)
        {
            batActivity.Call("quit");
        }
    }
    
    //检查更新
    public void CheckUpdate()
    {
        if (batActivity != null)
        {
            batActivity.Call("checkUpdate", true);
        }
    }

    public void Log(string name)
    {
        if (adController != null)
        {
            adController.CallStatic("log", name);
        }
    }
    
    public void Log(string name, string remark)
    {
        if (adController != null)
        {
            adController.CallStatic("log", name, remark);
        }
    }
}
