/*
 * Shows a diamond-supply panel with three purchase buttons and a dismiss button, all found by
 * child path under "Image" in Awake. Clicking a purchase button only logs an analytics event. The
 * credit of 200, 500 or 1000 diamonds, the success toast and the shop refresh happen in the public
 * OnClick methods, and BuyFailyEvent shows the failure toast. The panel closes through the dismiss
 * button or the escape key, whose handler is registered in Start and removed in OnDestroy.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class DiamondSuppliesView : View<DiamondSuppliesView>
{
    private Transform image;
    private Button TwoHundredButton;
    private Button FiveHunderButton;
    private Button OneThousandButton;


    private Button NoThankButton;

    void Awake()
    {
        base.Awake();

        // The child paths are fixed: if the prefab hierarchy changes, Find returns null and the
        // GetComponent calls below throw.
        image = transform.Find("Image");
        TwoHundredButton = image.Find("Medium/TwoHundredButton").GetComponent<Button>();
        FiveHunderButton = image.Find("Medium/FiveHunderButton").GetComponent<Button>();
        OneThousandButton = image.Find("Medium/OneThousandButton").GetComponent<Button>();

        NoThankButton = image.Find("Low/NoThankButton").GetComponent<Button>();

        TwoHundredButton.onClick.AddListener(() => { TwoHundredLog(); });
        FiveHunderButton.onClick.AddListener(() => { FiveHunderLog(); });
        OneThousandButton.onClick.AddListener(() => { OneThousand(); });
        MyCanvas.Main.SetScaleFactorMatchWidth();
        NoThankButton.onClick.AddListener(() => { NoThankButtonOnClick(); });
    }

    void Start()
    {
        base.Start();
        // The callback first checks that this panel is the canvas's current view, so an escape
        // press closes it only when it is on top.
        EscapeManager.AddEscape(() =>
        {
            if (MyCanvas.Main.CurrentView is DiamondSuppliesView)
            {
                EscEvent();
            }
        });
    }

    void Update()
    {
    }
    
    private void TwoHundredLog()
    {
        Analysis.LogBuy099DiamondDailyEvent();
    }

    private void FiveHunderLog()
    {
        Analysis.LogBuy199DiamondDailyEvent();
    }

    private void OneThousand()
    {
        Analysis.LogBuy299DiamondDailyEvent();
    }


    public void TwoHundredButtonOnClick()
    {
        // Credits the diamonds here, because the button listener set in Awake only logs, so the
        // balance changes only when this public method is called.
        GameData.Diamond += 200;
        View<ToastView>.GetInstance();
        ToastView.Instance.ShowToast(LocalizationManager.GetTermTranslation("PurchaseSuccess"), 1f);
        View<ShopView>.Current.Refresh(); 
        Analysis.LogBuy099DiamondDailySuccessEvent();
    }

    public void FiveHunderButtonOnClick()
    {
        GameData.Diamond += 500;
        View<ToastView>.GetInstance();
        ToastView.Instance.ShowToast(LocalizationManager.GetTermTranslation("PurchaseSuccess"), 1f);
        View<ShopView>.Current.Refresh(); 
        Analysis.LogBuy199DiamondDailySuccessEvent();
    }

    public void OneThousandButtonOnClick()
    {
        GameData.Diamond += 1000;
        View<ToastView>.GetInstance();
        ToastView.Instance.ShowToast(LocalizationManager.GetTermTranslation("PurchaseSuccess"), 1f);
        View<ShopView>.Current.Refresh();
        Analysis.LogBuy299DiamondDailySuccessEvent();
    }

    public void BuyFailyEvent()
    {
        View<ToastView>.GetInstance();
        ToastView.Instance.ShowToast(LocalizationManager.GetTermTranslation("PurchaseFailed"), 1f);
    }

    private void NoThankButtonOnClick()
    {
        MyCanvas.Main.RemoveView(this);
    }

    private void OnDestroy()
    {
        EscapeManager.RemoveEscape();
    }

    public void EscEvent()
    {
        Debug.Log(123123);
        MyCanvas.Main.RemoveView(this);
    }
}
