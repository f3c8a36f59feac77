/*
 * Works like the ball carousel entry, but for shop items. Centering turns it white; otherwise it
 * shows white or gray depending on the item's CanUse flag in propInfoList. Clicks, or DrayOver
 * while centered, open the ShopItems window. Unlike the ball version, it never spins.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemEnhanceItem : EnhanceItem
{
    private Transform image;
    private Button uButton;
    private Image rawImage;
    private bool isCenter;

    // Use this for initialization
    protected override void OnStart()
    {
        uButton = transform.Find("Image").GetComponent<Button>();
        uButton.onClick.AddListener(OnClickUGUIButton);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnClickUGUIButton()
    {
        OnClickEnhanceItem();
        if (View<ShopView>.Current != null)
        {
            View<ShopView>.Current.InitWindow(ShopType.ShopItems);
        }
    }

    protected override void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
    {
        // The sibling index is the curve value times the item count, truncated. For example, 0.8
        // with 5 items gives 4, the highest index among five siblings.
        var siblingIndex = (int)(depthCurveValue * itemCount);
        transform.SetSiblingIndex(siblingIndex);
    }

    public override void SetSelectState(bool isCenter)
    {
        this.isCenter = isCenter;
        if (rawImage == null)
        {
            rawImage = transform.Find("Image").GetComponent<Image>();
        }
        if (isCenter)
        {
            rawImage.color = Color.white;
        }
        else
        {
            ShopProp prop = GetComponent<ShopProp>();
            // Entries without a ShopProp component keep whatever color they already had.
            if (prop != null)
            {
                if (SkillBallCtrl.Instance.propInfoList[prop.Id].CanUse)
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

    public void DrayOver()
    {
        // Only the centered entry reopens the ShopItems window; other entries ignore the call.
        if (isCenter && View<ShopView>.Current != null)
        {
            View<ShopView>.Current.InitWindow(ShopType.ShopItems);
        }
    }
}
