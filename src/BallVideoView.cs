using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// 技能球试用提示：球名和看视频试用的说明
/// </summary>
public class BallVideoView : View<BallVideoView>
{
    public Text nameText;
    public Text offerText;

    public void SetText(int id)
    {
        nameText.text = BallConfig.Instance.ballInfoList[id].LocalBallName;
        // Test users try a ball for 20 minutes and others for 24 hours, as GameConstants.BALL_TIME.
        if (GameData.IsTestUser)
        {
            offerText.text = string.Format(LocalizationManager.GetTranslation("Watch a video to try {0} for 20 minutes"), nameText.text);
        }
        else
        {
            offerText.text = string.Format(LocalizationManager.GetTranslation("Watch a video to try {0} for 24 hrs"), nameText.text);
        }
    }

    public void Close()
    {
        MyCanvas.Main.RemoveView(this);
    }
}
