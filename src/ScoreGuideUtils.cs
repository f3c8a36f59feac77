/*
 * Keeps the rating-prompt schedule in PlayerPrefs. ShowScoreDialog counts one launch per process
 * run and shows the score dialog when that count reaches NextOpenGameNum. The dialogs call
 * IsFirstTime and IsSecondTime to decide whether to push the next prompt back by five launches or
 * turn prompting off. ShowFeedbackDialog creates the follow-up dialog and gives it the chosen
 * score.
 */
using UnityEngine;

public class ScoreGuideUtils : MonoBehaviour
{
    public static string AppName = string.Empty;
    public static string VersionName = string.Empty;
    public static int VersionCode = 1;
    private static bool isFirstTime = true;

    // 设置是否能弹出“给与好评”窗口
    public static bool CanShowScoreGuide
    {
        // The value is stored inverted: 0 or a missing key means prompting is allowed, and 1 means
        // it is off.
        get { return (PlayerPrefs.GetInt("CanShowScoreGuide", 0) < 1) ? true : false; }
        set
        {
            if (value)
                PlayerPrefs.SetInt("CanShowScoreGuide", 0);
            else
                PlayerPrefs.SetInt("CanShowScoreGuide", 1);
        }
    }

    // 統計打開遊戲的次數
    public static int OpenGametimes
    {
        get { return PlayerPrefs.GetInt("OpenGametimes", 0); }
        set { PlayerPrefs.SetInt("OpenGametimes", value); }
    }

    // 統計下次打開遊戲的次數
    public static int NextOpenGameNum
    {
        // Defaults to 3, so with no saved data the first prompt appears on the third counted
        // launch.
        get { return PlayerPrefs.GetInt("NextOpenGameNum", 3); }
        set { PlayerPrefs.SetInt("NextOpenGameNum", value); }
    }

    public static bool IsFirstTime()
    {
        if (OpenGametimes == 3)
        {
            return true;
        }
        return false;
    }

    public static bool IsSecondTime()
    {
        // After a postponement to 8, this is true only while OpenGametimes is 8. The count must be
        // above 3 so that the first prompt, where both values are 3, is not also treated as the
        // second.
        if (OpenGametimes > 3 && OpenGametimes == NextOpenGameNum)
        {
            return true;
        }
        return false;
    }

    // 显示“给与好评”窗口
    public static void ShowScoreDialog(Transform parentTransform)
    {
        // This static flag is separate from IsFirstTime. It limits counting to the first call in
        // each process run, and launches are counted only while prompting is on.
        if (!isFirstTime) return;
        isFirstTime = false;
        
        if (CanShowScoreGuide)
        {
            OpenGametimes++;
            if (OpenGametimes == NextOpenGameNum)
            {
                // App details are fetched before the dialog opens so that a later feedback email
                // subject has them. Off Android they keep their empty and 1 defaults.
                GetAppInfo();
                GameObject scoreDialogGameObj = Instantiate(Resources.Load<GameObject>("ScoreGuide/Prefabs/ScoreDialog"));
                scoreDialogGameObj.transform.SetParent(parentTransform, false);
                Analysis.LogShowGuideEvent(OpenGametimes);
            }
        }
    }

    // 显示“用户反馈”窗口
    public static void ShowFeedbackDialog(Transform parentTransform, int scoreNum)
    {
        GameObject feedbackDialogGameObj = Instantiate(Resources.Load<GameObject>("ScoreGuide/Prefabs/FeedbackDialog"));
        FeedbackDialogCtrl feedbackCtrl = feedbackDialogGameObj.GetComponent<FeedbackDialogCtrl>();
        feedbackCtrl.SetScoreNum(scoreNum);
        feedbackDialogGameObj.transform.SetParent(parentTransform,false);
    }

    public static void GetAppInfo()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass marketUtils = new AndroidJavaClass("com.melvelin.utils.GoogleMarketUtils");
            AppName = marketUtils.CallStatic<string>("getAppName", currentActivity);
            VersionName = marketUtils.CallStatic<string>("getVersionName", currentActivity);
            VersionCode = marketUtils.CallStatic<int>("getVersionCode", currentActivity);
        }
    }
}
