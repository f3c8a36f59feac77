/*
 * Drives one ball entry in the shop carousel. When centered it turns white and spins each frame.
 * Otherwise it stops spinning, resets its angle, and shows white or gray depending on the ball's
 * CanUse flag. Clicking it, or calling DrayOver while it is centered, opens the ShopBalls window
 * on the current ShopView.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallEnhanceItem : EnhanceItem
{
    private Transform image;
    private Button uButton;
    private Image rawImage;

    bool isRota;
    /// <summary>
    /// Degrees added to the child image's rotation every frame while centered, so the spin speed
    /// follows the frame rate.
    /// </summary>
    public float angle = 2.5f;
    RectTransform rt;
    private bool isCenter;

    // Use this for initialization
    protected override void OnStart()
    {
        uButton = transform.Find("Image").GetComponent<Button>();
        rt = transform.Find("Image").GetComponent<RectTransform>();
        uButton.onClick.AddListener(OnClickUGUIButton);
    }

    // Update is called once per frame
    void Update()
    {
        if (isRota)
        {
            rt.Rotate(Vector3.forward, angle);
        }
    }

    void OnClickUGUIButton()
    {
        OnClickEnhanceItem();
        if (View<ShopView>.Current != null)
        {
            View<ShopView>.Current.InitWindow(ShopType.ShopBalls);
        }
    }

    protected override void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
    {
        // Maps the depth curve value to a draw order. For example, 0.5 with 6 items gives sibling
        // index 3, and a higher index renders above lower siblings.
        var siblingIndex = (int)(depthCurveValue * itemCount);
        transform.SetSiblingIndex(siblingIndex);
    }

    public override void SetSelectState(bool isCenter)
    {
        if (rawImage == null)
        {
            rawImage = transform.Find("Image").GetComponent<Image>();
        }
        this.isCenter = isCenter;
        if (isCenter)
        {
            rawImage.color = Color.white;
            isRota = true;
        }
        else
        {
            ShopBall ball = GetComponent<ShopBall>();
            isRota = false;
            // Clears the rotation left over from being centered, so a non-centered ball sits
            // upright.
            rawImage.transform.localEulerAngles = Vector3.zero;
            if (ball != null)
            {
                if (SkillBallCtrl.Instance.ballInfoList[ball.Id].CanUse)
                {
                    rawImage.color = Color.white;
                }
                else
                {
                    rawImage.color = Color.gray;
                }
            }
        }
    }

    public void SelectState()
    {
        ShopBall ball = GetComponent<ShopBall>();

        if (SkillBallCtrl.Instance.ballInfoList[ball.Id].CanUse)
        {
            rawImage.color = Color.white;
        }
        else
        {
            rawImage.color = Color.gray;
        }
    }

    public void DrayOver()
    {
        if (isCenter && View<ShopView>.Current != null)
        {
            View<ShopView>.Current.InitWindow(ShopType.ShopBalls);
        }
    }
}
