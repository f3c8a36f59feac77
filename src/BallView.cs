using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a ball from BallConfig: its image, name and introduction; Close removes it.
/// </summary>
public class BallView : View<BallView>
{
    public Image ballImage;
    public Text nameText;
    public Text introduceText;

    public void Setting(int id)
    {
        BallInfo info = BallConfig.Instance.ballInfoList[id];
        ballImage.sprite = info.BallImage;
        nameText.text = info.LocalBallName;
        introduceText.text = info.LocalBallIntroduce;
    }

    public void Close()
    {
        MyCanvas.Main.RemoveView(this);
    }
}
