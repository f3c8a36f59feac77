/*
 * Runs the five-star rating prompt. Each star handler records a score from 1 to 5, lights that
 * many stars and enables confirm. OnClickConfirm then updates the saved prompt schedule in
 * ScoreGuideUtils and replaces this dialog with the feedback dialog under the same parent. Closing
 * instead only reschedules or turns off the prompt and shows nothing further.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class ScoreDialogCtrl : MonoBehaviour {
    public GameObject mScoreDialog;
    public Text mScoreTips;
    public Text mScoreTitleText;
    public Image mScoreImage1;
    public Image mScoreImage2;
    public Image mScoreImage3;
    public Image mScoreImage4;
    public Image mScoreImage5;
    public Button mConfirmBtn;
    private bool mIsFiveStar = false;
    private bool mOnTouch = false;
    private int mScoreNum = 0;
    private Sprite pressSprite;
    private Sprite unpressSprite;

    // Use this for initialization
    void Start () {
        pressSprite = Resources.Load("ScoreGuide/Textures/feedback_press", typeof(Sprite)) as Sprite;
        unpressSprite = Resources.Load("ScoreGuide/Textures/feedback_unpress", typeof(Sprite)) as Sprite;
        // Confirm stays disabled until a star is chosen, which keeps mScoreNum above 0 by the time
        // OnClickConfirm runs.
        mConfirmBtn.interactable = false;
        mScoreTips.text = LocalizationManager.GetTranslation("Rate_0");
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    /// <summary>
    /// Each star handler sets stars 1 up to its own number to the pressed sprite and the rest to
    /// unpressed. Choosing a lower star after a higher one therefore clears the extra stars.
    /// </summary>
    public void OnClickImage_1()
    {
        mScoreNum = 1;
        mScoreTips.text = LocalizationManager.GetTranslation("Rate_1");
        mScoreImage1.overrideSprite = pressSprite;
        mScoreImage2.overrideSprite = unpressSprite;
        mScoreImage3.overrideSprite = unpressSprite;
        mScoreImage4.overrideSprite = unpressSprite;
        mScoreImage5.overrideSprite = unpressSprite;
        mConfirmBtn.interactable = true;
    }

    public void OnClickImage_2()
    {
        mScoreNum = 2;
        mScoreTips.text = LocalizationManager.GetTranslation("Rate_2");
        mScoreImage1.overrideSprite = pressSprite;
        mScoreImage2.overrideSprite = pressSprite;
        mScoreImage3.overrideSprite = unpressSprite;
        mScoreImage4.overrideSprite = unpressSprite;
        mScoreImage5.overrideSprite = unpressSprite;
        mConfirmBtn.interactable = true;
    }

    public void OnClickImage_3()
    {
        mScoreNum = 3;
        mScoreTips.text = LocalizationManager.GetTranslation("Rate_3");
        mScoreImage1.overrideSprite = pressSprite;
        mScoreImage2.overrideSprite = pressSprite;
        mScoreImage3.overrideSprite = pressSprite;
        mScoreImage4.overrideSprite = unpressSprite;
        mScoreImage5.overrideSprite = unpressSprite;
        mConfirmBtn.interactable = true;
    }

    public void OnClickImage_4()
    {
        mScoreNum = 4;
        mScoreTips.text = LocalizationManager.GetTranslation("Rate_4");
        mScoreImage1.overrideSprite = pressSprite;
        mScoreImage2.overrideSprite = pressSprite;
        mScoreImage3.overrideSprite = pressSprite;
        mScoreImage4.overrideSprite = pressSprite;
        mScoreImage5.overrideSprite = unpressSprite;
        mConfirmBtn.interactable = true;
    }

    public void OnClickImage_5()
    {
        mScoreNum = 5;
        mScoreTips.text = LocalizationManager.GetTranslation("Rate_5");
        mScoreImage1.overrideSprite = pressSprite;
        mScoreImage2.overrideSprite = pressSprite;
        mScoreImage3.overrideSprite = pressSprite;
        mScoreImage4.overrideSprite = pressSprite;
        mScoreImage5.overrideSprite = pressSprite;
        mConfirmBtn.interactable = true;
        // Five stars skip the confirm button and go straight to confirmation.
        OnClickConfirm();
    }

    public void OnClickConfirm()
    {
        // This guards direct calls made before any star is chosen.
        if(mScoreNum == 0)
        {
            return;
        }
        
        if (ScoreGuideUtils.IsFirstTime())
        {
            // 第1次弹出，选1-2星，本次都不再弹出；选3-4星，5局后弹出
            if (mScoreNum == 1 || mScoreNum == 2)
            {
                ScoreGuideUtils.CanShowScoreGuide = false;
            }
            else if (mScoreNum == 3 || mScoreNum == 4)
            {
                // With the first prompt at launch 3, picking 3 or 4 stars moves NextOpenGameNum to
                // 8, so IsSecondTime holds when OpenGametimes reaches 8. A first-time 5 leaves the
                // schedule to the feedback dialog.
                ScoreGuideUtils.NextOpenGameNum += 5;
            }
        }
        else if (ScoreGuideUtils.IsSecondTime())
        {
            // 第2次弹出，选1-2-3-4星，本次都不再弹出
            if(mScoreNum != 5)
            {
                ScoreGuideUtils.CanShowScoreGuide = false; 
            }
        }

        // The feedback dialog gets the same parent and the chosen score, which decides its texts
        // and buttons.
        ScoreGuideUtils.ShowFeedbackDialog(gameObject.transform.parent, mScoreNum);
        Destroy(gameObject);
    }

    public void OnClickClose()
    {
        // Neither branch runs outside the first and second prompts, so closing there changes
        // nothing saved.
        if (ScoreGuideUtils.IsFirstTime())
        {
            // 第1次弹出，点关闭按钮，5局后弹出
            ScoreGuideUtils.NextOpenGameNum += 5;
        }
        else if (ScoreGuideUtils.IsSecondTime())
        {
            // 第2次弹出，点关闭按钮，本次都不再弹出
            ScoreGuideUtils.CanShowScoreGuide = false;
        }

        Destroy(gameObject);
    }
}
