/*
 * Runs the dialog that follows a star rating. SetScoreNum picks either the low-rating texts or the
 * five-star texts. The rate button then opens an Android email intent for ratings below five, or
 * opens the store page and logs an event for five. The later button changes when the prompt may
 * come back. Both buttons update the saved prompt flags in ScoreGuideUtils before destroying the
 * dialog, so SetScoreNum must run first; otherwise mScoreNum stays 0 and the low-rating path is
 * taken.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class FeedbackDialogCtrl : MonoBehaviour {

    public Text mFeedbackTitle;
    public Text mFeedbackContent;
    public Text mRateBtnText;
    public Image mFeedbackTitleImage;
    private int mScoreNum;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Ratings 1 to 4 get the "less" texts and a replacement title sprite. A rating of 5 keeps the
    /// prefab's own title image.
    /// </summary>
    public void SetScoreNum(int scoreNum)
    {
        mScoreNum = scoreNum;
        if (mScoreNum < 5)
        {
            mFeedbackTitle.text = LocalizationManager.GetTranslation("Feedback_title_less");
            mFeedbackContent.text = LocalizationManager.GetTranslation("Feedback_content_less");
            mRateBtnText.text = LocalizationManager.GetTranslation("Feedback_btn_less");
            mFeedbackTitleImage.overrideSprite = Resources.Load("ScoreGuide/Textures/less_rating_bg", typeof(Sprite)) as Sprite;
        }
        else
        {
            mFeedbackTitle.text = LocalizationManager.GetTranslation("Feedback_title_5");
            mFeedbackContent.text = LocalizationManager.GetTranslation("Feedback_content_5");
            mRateBtnText.text = LocalizationManager.GetTranslation("Feedback_btn_5");
        }
    }

    public void OnClickRateBtn()
    {
        if (mScoreNum < 5)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass emailIntentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject emailIntent = new AndroidJavaObject("android.content.Intent");
                // Builds an ACTION_SEND intent with one recipient and launches it from Unity's
                // current activity. On other platforms nothing opens.
                emailIntent.Call<AndroidJavaObject>("setAction", emailIntentClass.GetStatic<string>("ACTION_SEND"));
                string[] TO = { "feedback@studio.example" };
                emailIntent.Call<AndroidJavaObject>("putExtra", emailIntentClass.GetStatic<string>("EXTRA_EMAIL"), TO);
                // For AppName "Game", VersionName "1.2" and VersionCode 7, the subject is
                // "Game_V1.2_VC7_FeedBack". These values are filled by ScoreGuideUtils.GetAppInfo
                // when the score dialog was shown.
                string subject = ScoreGuideUtils.AppName + "_V" + ScoreGuideUtils.VersionName + "_VC" + ScoreGuideUtils.VersionCode + "_FeedBack";
                emailIntent.Call<AndroidJavaObject>("putExtra", emailIntentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
                emailIntent.Call<AndroidJavaObject>("setType", "plain/text");
                AndroidJavaClass unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", emailIntent);
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass marketUtils = new AndroidJavaClass("com.melvelin.utils.GoogleMarketUtils");
                marketUtils.CallStatic("gotoGoogleMarket", currentActivity, true);
            }
            // This event is logged on every platform, even where no store page opens.
            Analysis.LogGP5StarEvent(ScoreGuideUtils.OpenGametimes);
        }

        // A five-star rating on the second prompt turns prompting off for good. A first-time
        // five-star rating leaves it on.
        if (ScoreGuideUtils.IsSecondTime() && mScoreNum == 5)
        {
            ScoreGuideUtils.CanShowScoreGuide = false;
        }

        Destroy(gameObject);
    }

    public void OnClickLaterBtn()
    {
        // Outside the first and second prompts nothing changes here, and the dialog just closes.
        if (ScoreGuideUtils.IsFirstTime())
        {
            // 5星，5局后弹出
            if(mScoreNum == 5)
            {
                ScoreGuideUtils.NextOpenGameNum += 5;
            }
        }
        else if (ScoreGuideUtils.IsSecondTime())
        {
            // 5星，5局后弹出；1-2-3-4星，不弹窗
            if (mScoreNum == 5)
            {
                ScoreGuideUtils.NextOpenGameNum += 5;
            }
            else
            {
                ScoreGuideUtils.CanShowScoreGuide = false;
            }
        }

        Destroy(gameObject);
    }
}
