/*
 * Runs the shop screen, which has two tabs, balls and props. Each tab is a carousel filled from
 * SkillBallCtrl's info lists, and the centred entry feeds a detail panel. Awake builds both
 * carousels. ShowWindow and InitWindow then pick the tab from _ShopType and cache the centred
 * entry's data in bd or pd, and RefreshWindow sets the buy, trial, choose and in-use buttons from
 * its IsBuy, CanUse and CurrentUse flags. Button handlers pass the action to the centred ShopBall
 * or ShopProp, and DOTween sequences drive the detail slide-out, the purchase effects and a guided
 * reveal started by ChangeCenter. Update spins backgrounds from shared flags, one coroutine handle
 * runs the countdown labels, and OnDestroy stores a timestamp and hands state back to
 * SkillBallCtrl.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using System;
using System.Collections.Generic;

/// <summary>
/// 游戏商店界面
/// </summary>
public class ShopView : View<ShopView>
{

    public GameObject _BallPref;        //球预制体

    public GameObject _PropPref;        //道具预制体

    public ShopThemeItem[] themeItems;
    /// <summary>
    /// Holds one entry per ballInfoList element, in the same order; a null is stored where
    /// instantiation yields nothing, so positions stay aligned with the data list.
    /// </summary>
    public List<ShopBall> shopBalls = new List<ShopBall>();  //球列表

    /// <summary>
    /// Filled by InitItemBar in propInfoList order, with the same null placeholder rule as
    /// shopBalls.
    /// </summary>
    public List<ShopProp> shopProps = new List<ShopProp>();  //道具列表

    public Vector3 topViewPos = new Vector3(-1, -1, -1);
    public Vector3 bottomViewPos = new Vector3(-1, -1, -1);

    public Text coinText;           //金币数目
    public Transform adViewTransform;   //ad界面
    public GameObject topView;
    public GameObject bottomView;

    public GameObject _BallsWindow;     //球窗口

    public GameObject _ItemsWindow;     //道具窗口

    public EnhanceScrollView _BallsBar; //球的滚动条

    public EnhanceScrollView _ItemsBar; //道具的滚动条



    public GameObject _BallButton;      //球按钮

    public GameObject _ItemButton;      //道具按钮

    public Button _TrialButton;         //试用按钮

    public Button _BuyButton;           //购买按钮

    public Button _InUseButton;         //使用中按钮

    public Button _SmallChooseButton;   //小的选择按钮

    public Button _ChooseButton;        //选择按钮



    public Button _BallHintButton;      //球的提示按钮

    public Button _PropHintButton;      //道具的提示按钮

    public Image _BallImage;        //球的图片

    public Image _ItemImage;        //道具的图片

    public Transform _BallBg;       //球的背景

    public Transform _ItemBg;       //道具的背景

    public Text _BallIntroduce;     //球的介绍

    public Text _BallName;          //球的名字

    public Text _BallTime;          //球的宣传时间

    public Text _ItemIntroduce;     //道具的介绍

    public Text _ItemName;          //道具的名字

    public Text _ItemTime;          //道具的宣传时间

    public Text _DiamondText;       //钻石数目

    public Text _TimeText;          //时间

    public Text _ChooseTimeText;    //选择的时间

    public GameObject _PartitionImage;      //忽略遮罩的图片

    public GameObject _blackPartition;      //试用时有手型光的遮罩

    /// <summary>
    /// Its ScrollRect is scrolled back to the top by loadAnimaitonEvent.
    /// </summary>
    public Transform ScrollRectTransform;

    public Transform parent;

    /// <summary>
    /// Prefab that loadAnimaitonEvent instantiates at its own world position when rebuilding the
    /// ball list.
    /// </summary>
    public GameObject ball;
    /// <summary>
    /// Label that Countdown writes to; ShowCountdownText and ShowCountdown point it at _BallTime or
    /// _ItemTime, by the current tab, before starting the coroutine.
    /// </summary>
    private Text timeText;

    /// <summary>
    /// Seconds left on the running countdown, lowered by one each second in Countdown.
    /// </summary>
    private long time;      //时间戳

    /// <summary>
    /// Single handle shared by both countdown starters and OnDestroy, so starting a new countdown
    /// stops whichever one was running.
    /// </summary>
    private Coroutine coroutine;

    /// <summary>
    /// Shown at the end of the guided reveal, and hidden again by the trial button or by
    /// CloseBlackPartitionImage.
    /// </summary>
    public GameObject _HandAnima;


    /// <summary>
    /// Read every frame by Update; set by RefreshWindow and BuyPlayAnim.
    /// </summary>
    private bool isBgSpinning = false;    //旋转标记1

    private bool isBallSpinning = false;   //旋转标记2

    private bool isShake = false;   //抖动标记

    /// <summary>
    /// Set by ChangeCenter; while true, purchases skip the buy analytics event. Only OnDestroy
    /// clears it again.
    /// </summary>
    private bool _isGuide = false;

    /// <summary>
    /// Per-tab flags that record whether the detail panel is slid out; OpenInfo and CloseInfo set
    /// them and DrawCloseInfo reads them.
    /// </summary>
    private bool _openBallInfo = false;
    private bool _openPropInfo = false;

    /// <summary>
    /// Current tab, read by every per-tab switch in this class; InitWindow does nothing for a type
    /// that differs from it.
    /// </summary>
    [HideInInspector]
    public ShopType _ShopType;

    /// <summary>
    /// Bounce sequences built by loadAnimaitonEvent for the bottom and top panels.
    /// </summary>
    private Sequence bottomBounce;

    private Sequence topBounce;

    /// <summary>
    /// Built by ShakeAnim and killed before a new one is made, so only one loop drives _ItemImage
    /// at a time.
    /// </summary>
    private Sequence shakeSequence;  //晃动序列

    /// <summary>
    /// Set by ShowWindow and InitWindow, using the centred ShopBall's Id as an index into
    /// ballInfoList; read by RefreshWindow and JudgeIsCenter.
    /// </summary>
    [HideInInspector]
    public BallData bd;     //当前所选择的球的信息

    /// <summary>
    /// Set from propInfoList in the same way, using the centred ShopProp's Id as the index.
    /// </summary>
    [HideInInspector]
    public PropData pd;     //当前所选择的道具的信息

    /// <summary>
    /// Punch tween from DoCoin, kept so that a repeated call can cancel it.
    /// </summary>
    private Tween coinTween;

    /// <summary>
    /// 界面初始化，loading界面加载完成之后
    /// </summary>
    void Awake()
    {
        base.Awake();
        // Switches the canvas to width matching while the shop is open; OnDestroy switches it back
        // to height matching.
        MyCanvas.Main.SetScaleFactorMatchWidth();
        // Both carousels are filled and initialised before ShowWindow and InitWindow read their
        // curCenterItem.
        InitBallBar();
        InitItemBar();
        _BallsBar.Init();
        _ItemsBar.Init();
        // ShowWindow picks the visible tab and InitWindow fills its texts and buttons; InitWindow
        // only acts because the type passed equals _ShopType.
        ShowWindow(_ShopType);
        InitWindow(_ShopType);
        // The back key closes the shop; this handler is removed in OnDestroy.
        EscapeManager.AddEscape(() =>
        {
            ReturnLastView();
        });
    }

    void Start()
    {
        base.Start();
    }

    private void ButtonInit()
    {

    }

    /// <summary>
    /// 球条加载
    /// </summary>
    public void InitBallBar()
    {
        // Rebuilds the ball carousel with one prefab instance per entry of ballInfoList, each
        // parented under _BallsBar and given that entry's BallId before Init.
        shopBalls.Clear();
        GameObject go = null;
        for (int i = 0; i < SkillBallCtrl.Instance.ballInfoList.Count; i++)
        {
            BallData ballData = SkillBallCtrl.Instance.ballInfoList[i];
            go = Instantiate(_BallPref, Vector2.zero, Quaternion.identity);
            Debug.Log(ballData.BallName + " 当前是否使用： " + ballData.CurrentUse + "  是否购买:" + ballData.IsBuy + "  是否能使用:" + ballData.CanUse);

            if (go != null)
            {
                shopBalls.Add(go.GetComponent<ShopBall>());
                go.transform.SetParent(_BallsBar.transform);
                // SetParent keeps the world transform by default, which changes the local scale
                // under a scaled parent, so the scale is reset to one.
                go.transform.localScale = Vector3.one;
                go.GetComponent<ShopBall>().Id = SkillBallCtrl.Instance.ballInfoList[i].BallId;
                go.GetComponent<ShopBall>().Init();
                go = null;
            }
            else
            {
                // The null keeps shopBalls index-aligned with ballInfoList; Refresh skips null
                // entries.
                shopBalls.Add(null);
            }
        }
        SkillBallCtrl.Instance.SkillBallIsTerm();
    }

    /// <summary>
    /// 道具条加载
    /// </summary>
    public void InitItemBar()
    {
        // Same pattern for props: instances are parented under _ItemsBar, the Id is copied from
        // propInfoList, and a null is kept where instantiation yields nothing.
        shopProps.Clear();
        GameObject go = null;
        for (int i = 0; i < SkillBallCtrl.Instance.propInfoList.Count; i++)
        {
            PropData propData = SkillBallCtrl.Instance.propInfoList[i];
            go = Instantiate(_PropPref, Vector2.zero, Quaternion.identity);
            if (go != null)
            {
                shopProps.Add(go.GetComponent<ShopProp>());
                go.transform.SetParent(_ItemsBar.transform);
                go.transform.localScale = Vector3.one;
                go.GetComponent<ShopProp>().Id = SkillBallCtrl.Instance.propInfoList[i].Id;
                go.GetComponent<ShopProp>().Init();
                go = null;
            }
            else
            {
                shopProps.Add(null);
            }
        }
        SkillBallCtrl.Instance.CheckPropIsTerm();
    }

    /// <summary>
    /// 相反商店类型
    /// </summary>
    /// <param name="st"></param>
    /// <returns></returns>
    public ShopType ChangeShopType(ShopType st)
    {
        // Returns the opposite of st, not of the current tab: ShopBalls gives ShopItems and the
        // reverse, and the result is also stored in _ShopType. Any other value leaves _ShopType as
        // it is and returns it.
        switch (st)
        {
            case ShopType.ShopBalls:
                _ShopType = ShopType.ShopItems;
                break;
            case ShopType.ShopItems:
                _ShopType = ShopType.ShopBalls;
                break;
            default:
                break;
        }
        return _ShopType;
    }

    /// <summary>
    /// 显示窗口
    /// </summary>
    /// <param name="st"></param>
    public void ShowWindow(ShopType st)
    {
        // Only switches which tab window is visible and tints the tab buttons; texts and buttons
        // are filled by InitWindow.
        switch (st)
        {
            case ShopType.ShopBalls:
                // The centred item's Id is used directly as an index into ballInfoList, so ids
                // must equal list positions; for example Id 3 reads ballInfoList[3].
                int ballID = _BallsBar.curCenterItem.GetComponent<ShopBall>().Id;
                bd = SkillBallCtrl.Instance.ballInfoList[ballID];
                // The active tab button is fully opaque and the other is drawn at alpha 0.13.
                _BallButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                _ItemButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.13f);
                _BallsWindow.SetActive(true);
                _ItemsWindow.SetActive(false);
                break;
            case ShopType.ShopItems:
                int itemID = _ItemsBar.curCenterItem.GetComponent<ShopProp>().Id;
                pd = SkillBallCtrl.Instance.propInfoList[itemID];
                _ItemButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                _BallButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.13f);
                _BallsWindow.SetActive(false);
                _ItemsWindow.SetActive(true);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 初始化窗口
    /// </summary>
    public void InitWindow(ShopType st)
    {
        // Requests for a tab other than _ShopType are ignored, so callers set _ShopType first,
        // through ChangeShopType or ChangeCenter.
        if (st != _ShopType)
            return;

        switch (st)
        {
            case ShopType.ShopBalls:
                int ballID = _BallsBar.curCenterItem.GetComponent<ShopBall>().Id;
                bd = SkillBallCtrl.Instance.ballInfoList[ballID];
                // Name and description come from BallConfig, indexed by BallId, while the sprite
                // is copied from the centred carousel item's child named Image.
                _BallName.text = BallConfig.Instance.ballInfoList[bd.BallId].LocalBallName;
                _BallIntroduce.text = BallConfig.Instance.ballInfoList[bd.BallId].LocalBallIntroduce;
                _BallImage.sprite = _BallsBar.curCenterItem.transform.Find("Image").GetComponent<Image>().sprite;
                break;
            case ShopType.ShopItems:
                int itemID = _ItemsBar.curCenterItem.GetComponent<ShopProp>().Id;
                pd = SkillBallCtrl.Instance.propInfoList[itemID];
                _ItemName.text = PropConfig.Instance.propList[pd.Id].LocalPropName;
                _ItemIntroduce.text = PropConfig.Instance.propList[pd.Id].LocalPropIntroduce;
                _ItemImage.sprite = _ItemsBar.curCenterItem.transform.Find("Image").GetComponent<Image>().sprite;
                break;
            default:
                break;
        }
        // RefreshWindow then sets the buttons from the bd or pd just cached.
        RefreshWindow();
    }

    /// <summary>
    /// 试用按钮
    /// </summary>
    public void TrialButtonOnClick()
    {
        string weapon = string.Empty;
        // Logs the trial analytics for the centred entry, choosing the 20-minute or 24-hour event
        // by GameData.IsTestUser, then hands the trial to the centred ShopBall or ShopProp.
        switch (_ShopType)
        {
            case ShopType.ShopBalls:

                weapon = SkillBallCtrl.Instance.ballInfoList[_BallsBar.curCenterItem.GetComponent<ShopBall>().Id].BallName;
                Debug.Log(weapon + "////////////////////////TrialSkinDaily");
                Analysis.LogTrialSkinDailyEvent(weapon);
                if (GameData.IsTestUser)
                {
                    Analysis.LogTrySkinDaily20minEvent(weapon);
                }
                else
                {
                    Analysis.LogTrySkinDaily24hrsEvent(weapon);
                }
                _BallsBar.curCenterItem.GetComponent<ShopBall>().TrialOnClick();
                break;
            case ShopType.ShopItems:
                weapon = SkillBallCtrl.Instance.propInfoList[_ItemsBar.curCenterItem.GetComponent<ShopProp>().Id].PropName;
                Debug.Log(weapon + "////////////////////////TrialItemDaily");
                Analysis.LogTrialItemDailyEvent(weapon);
                if (GameData.IsTestUser)
                {
                    Analysis.LogTryItemDaily20minEvent(weapon);
                }
                else
                {
                    Analysis.LogTryItemDaily24hrsEvent(weapon);
                }
                _ItemsBar.curCenterItem.GetComponent<ShopProp>().TrialButtonOnClick();
                break;
            default:
                break;
        }

        // A trial ends the guided overlay: the partition image, hand animation and black partition
        // are hidden if they are still shown.
        if (_PartitionImage.activeInHierarchy)
        {
            SetPartitionImage(false);
        }

        if (_HandAnima.activeInHierarchy)
        {
            _HandAnima.SetActive(false);
        }
        if (_blackPartition.activeInHierarchy)
        {
            _blackPartition.SetActive(false);
        }
    }

    /// <summary>
    /// 购买按钮
    /// </summary>
    public void BuyButtonOnClick()
    {
        string weapon = string.Empty;

        // Purchases are logged in analytics only outside the guided flow started by ChangeCenter;
        // the purchase itself goes to the centred item, called with false.
        switch (_ShopType)
        {            
            case ShopType.ShopBalls:
                weapon = SkillBallCtrl.Instance.ballInfoList[_BallsBar.curCenterItem.GetComponent<ShopBall>().Id].BallName;
                if (!_isGuide)
                {
                    Analysis.LogBuySkinDailyEvent(weapon);
                }
                Debug.Log(weapon + "////////////////////////BuySkinDaily");
                _BallsBar.curCenterItem.GetComponent<ShopBall>().BuyOnClick(false);
                break;
            case ShopType.ShopItems:
                weapon = SkillBallCtrl.Instance.propInfoList[_ItemsBar.curCenterItem.GetComponent<ShopProp>().Id].PropName;
                if (!_isGuide)
                {
                    Analysis.LogBuyItemDailyEvent(weapon);
                }
                Debug.Log(weapon + "////////////////////////BuyItemDaily");
                _ItemsBar.curCenterItem.GetComponent<ShopProp>().BuyButtonOnClick(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 选择按钮
    /// </summary>
    public void ChooseButtonOnClick()
    {
        string weapon = string.Empty;
        // Only the ball tab passes the choice to the centred ShopBall; on the prop tab a click
        // only plays the sound, which plays on every click.
        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                ShopBall ball = _BallsBar.curCenterItem.GetComponent<ShopBall>();
                if (null != ball)
                {
                    ball.ChooseOnClick();
                    weapon = SkillBallCtrl.Instance.ballInfoList[_BallsBar.curCenterItem.GetComponent<ShopBall>().Id].BallName;
                }
                break;
            case ShopType.ShopItems:
                break;
            default:
                break;
        }
        SoundManager.Play(SoundManager.SoundType.Porperties, 1f);
    }

    /// <summary>
    /// 球按钮点击
    /// </summary>
    public void BallButtonOnClick()
    {
        // ChangeShopType returns the opposite of its argument, so passing ShopItems switches to
        // the ball tab; ItemButtonOnClick passes ShopBalls to reach the prop tab.
        ShowWindow(ChangeShopType(ShopType.ShopItems));
        InitWindow(_ShopType);
        SoundManager.Play(SoundManager.SoundType.popup, 1f);
    }

    /// <summary>
    /// 道具按钮点击
    /// </summary>
    public void ItemButtonOnClick()
    {
        ShowWindow(ChangeShopType(ShopType.ShopBalls));
        InitWindow(_ShopType);
        SoundManager.Play(SoundManager.SoundType.popup, 1f);
    }

    public void BackButtonOnClick()
    {
        MyCanvas.Main.RemoveView(this);
    }

    /// <summary>
    /// 打开详情
    /// </summary>
    public void OpenInfo()
    {
        // Slides the detail panel out over 0.5 s: the hint button hides, the name and description
        // appear, and the picture moves one way while the texts move the other.
        Sequence seq = DOTween.Sequence();
        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                
                _openBallInfo = true;
                _BallHintButton.gameObject.SetActive(false);
                _BallName.gameObject.SetActive(true);
                _BallIntroduce.gameObject.SetActive(true);

                // The texts are first placed half a reference width to the right, then tweened to
                // a quarter width while the background's parent and the image go to minus a
                // quarter; with a reference width of 720, the texts go from 360 to 180 and the
                // image to -180.
                Vector3 bnPos = _BallName.transform.localPosition;
                float referenceBallWidth = MyCanvas.Main.GetComponent<CanvasScaler>().referenceResolution.x;
                _BallName.transform.localPosition = new Vector3(referenceBallWidth / 2, bnPos.y, 0);
                Vector3 biPos = _BallIntroduce.transform.localPosition;
                _BallIntroduce.transform.localPosition = new Vector3(referenceBallWidth / 2, biPos.y, 0);

                Tween ballBg = _BallBg.parent.DOLocalMoveX(-referenceBallWidth / 4, .5f);
                Tween ballImage = _BallImage.transform.DOLocalMoveX(-referenceBallWidth / 4, .5f);
                Tween ballName = _BallName.transform.DOLocalMoveX(referenceBallWidth / 4, .5f);
                Tween ballIntroduce = _BallIntroduce.transform.DOLocalMoveX(referenceBallWidth / 4, .5f);
                seq.Append(ballBg).Join(ballImage).Join(ballName).Join(ballIntroduce);
                break;
            case ShopType.ShopItems:

                _openPropInfo = true;
                _PropHintButton.gameObject.SetActive(false);

                _ItemName.gameObject.SetActive(true);
                _ItemIntroduce.gameObject.SetActive(true);

                // The prop tab mirrors the ball tab: the texts start at minus half the reference
                // width and stop at minus a quarter, while the picture moves to plus a quarter.
                Vector3 itempos = _ItemName.transform.localPosition;
                float referenceWidth = MyCanvas.Main.GetComponent<CanvasScaler>().referenceResolution.x;
                _ItemName.transform.localPosition = new Vector3(-referenceWidth / 2, itempos.y, 0);

                Vector3 iipos = _ItemIntroduce.transform.localPosition;
                _ItemIntroduce.transform.localPosition = new Vector3(-referenceWidth / 2, iipos.y, 0);

                Tween itemBg = _ItemBg.parent.DOLocalMoveX(referenceWidth / 4, .5f);
                Tween itemImage = _ItemImage.transform.DOLocalMoveX(referenceWidth / 4, .5f);
                Tween itemName = _ItemName.transform.DOLocalMoveX(-referenceWidth / 4, .5f);
                Tween itemIntroduce = _ItemIntroduce.transform.DOLocalMoveX(-referenceWidth / 4, .5f);
                seq.Append(itemBg).Join(itemImage).Join(itemName).Join(itemIntroduce);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 收起详情
    /// </summary>
    public void CloseInfo()
    {
        // The texts are hidden at once, the background and image slide back to x 0 in 0.5 s, and
        // the hint button reappears only when that finishes.
        Sequence seq = DOTween.Sequence();
        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                _openBallInfo = false;
                _BallName.gameObject.SetActive(false);
                _BallIntroduce.gameObject.SetActive(false);
                Tween ballBg = _BallBg.parent.DOLocalMoveX(0, .5f);
                Tween ballImage = _BallImage.transform.DOLocalMoveX(0, .5f);
                seq.Append(ballBg).Join(ballImage).OnComplete(() =>
                {
                    _BallHintButton.gameObject.SetActive(true);
                });
                break;
            case ShopType.ShopItems:
                _openPropInfo = false;
                _ItemName.gameObject.SetActive(false);
                _ItemIntroduce.gameObject.SetActive(false);
                 Tween itemBg = _ItemBg.parent.DOLocalMoveX(0, .5f);
                Tween itemImage = _ItemImage.transform.DOLocalMoveX(0, .5f);
                seq.Append(itemBg).Join(itemImage).OnComplete(() =>
                {
                    _PropHintButton.gameObject.SetActive(true);
                });
                break;
            default:
                break;
        }
    }

    public void DrawCloseInfo()
    {
        // Closes the current tab's detail panel only when its open flag is set, so a call with the
        // panel already closed does nothing.
        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                if (_openBallInfo)
                {
                    CloseInfo();
                }
                break;
            case ShopType.ShopItems:
                if (_openPropInfo)
                {
                    CloseInfo();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 提示按钮点击
    /// </summary>
    public void InfoButtonClick()
    {
        // Uses the hint button's visibility as the open state: visible means closed, so the click
        // opens the panel, and otherwise it closes it. During the 0.5 s close the hint is still
        // hidden, so a click then runs CloseInfo again.
        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                if (_BallHintButton.gameObject.activeInHierarchy)
                {
                    OpenInfo();

                }
                else
                {
                    CloseInfo();
                }
                break;
            case ShopType.ShopItems:
                if (_PropHintButton.gameObject.activeInHierarchy)
                {
                    OpenInfo();

                }
                else
                {
                    CloseInfo();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 刷新窗口
    /// </summary>
    public void RefreshWindow()
    {
        // The diamond count is refreshed on every call, whichever tab is shown.
        ChangeDiamondText(GameData.Diamond.ToString());
        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                // Owned balls spin: in Update, isBgSpinning turns the background and isBallSpinning turns the
                // ball image. Unowned balls stop and their rotation is reset.
                if (bd.IsBuy)
                {
                        _BuyButton.gameObject.SetActive(false);
                        isBgSpinning = true;
                        isBallSpinning = true;
                        _BallBg.gameObject.SetActive(true);
                }
                else
                {

                        _BuyButton.gameObject.SetActive(true);
                        isBallSpinning = false;
                        isBgSpinning = false;
                        _BallBg.gameObject.SetActive(false);
                        _BallImage.transform.localEulerAngles = Vector3.zero;
                  
                }
                // Trial is offered only while the ball cannot be used yet.
                if (bd.CanUse)
                {
                    _TrialButton.gameObject.SetActive(false);
                }
                else
                {
                    _TrialButton.gameObject.SetActive(true);
                }
                // Choose buttons: none when the ball is in use, and the large one when it is owned
                // but not in use; the small-button settings in this block are overridden by the
                // check that follows.
                if (bd.CurrentUse)
                {
                    _ChooseButton.gameObject.SetActive(false);
                    _SmallChooseButton.gameObject.SetActive(false);
                }
                else if (!bd.CurrentUse && bd.IsBuy)
                {
                    _ChooseButton.gameObject.SetActive(true);
                }
                else
                {
                    _SmallChooseButton.gameObject.SetActive(true);
                    _ChooseButton.gameObject.SetActive(false);
                }
                // Decides the small choose button's final state: it is shown only for a usable,
                // unowned ball that is not in use. For example, CanUse true, IsBuy false and
                // CurrentUse false show buy and small choose, and hide trial, choose and in-use.
                if (bd.CanUse && !bd.IsBuy && !bd.CurrentUse)
                {
                    _SmallChooseButton.gameObject.SetActive(true);
                }
                else
                {
                    _SmallChooseButton.gameObject.SetActive(false);
                }
                if (bd.IsBuy && bd.CanUse && bd.CurrentUse)
                {
                    Debug.Log("当前已购买已使用");
                }
                // The ball timer label is left as it is only for a usable, unowned ball; every
                // other case hides it.
                if (bd.CanUse && !bd.IsBuy)
                {
                }
                else
                {
                    _BallTime.gameObject.SetActive(false);
                }
                // The in-use button appears only for a usable, unowned ball that is currently
                // selected.
                if (bd.CanUse && !bd.IsBuy && bd.CurrentUse)
                {
                    _InUseButton.gameObject.SetActive(true);
                }
                else
                {
                    _InUseButton.gameObject.SetActive(false);
                }

                // Clears the time texts through ChangeTimeText when the ball's id is absent from
                // skillBallList, including when that list is empty; when the id is present the
                // texts are left untouched.
                if (SkillBallCtrl.Instance.skillBallList.Count != 0)
                {
                    bool state = false;
                    for (int i = 0; i < SkillBallCtrl.Instance.skillBallList.Count; i++)
                    {
                        if (SkillBallCtrl.Instance.skillBallList[i].id == bd.BallId)
                        {
                            state = true;
                        }
                    }
                    if(!state)
                    ChangeTimeText(string.Empty);
                }
                else
                {
                    ChangeTimeText(string.Empty);
                }

                break;
            case ShopType.ShopItems:
                // The prop tab never shows choose buttons.
                _SmallChooseButton.gameObject.SetActive(false);
                _ChooseButton.gameObject.SetActive(false);

                // Owned props loop the shake animation with their background shown; unowned ones
                // stop it and get their image scale restored.
                if (pd.IsBuy)
                {
                        
                        _BuyButton.gameObject.SetActive(false);
                        ShakeAnim();
                        _ItemBg.gameObject.SetActive(true);
                }
                else
                {

                        _BuyButton.gameObject.SetActive(true);
                        StopShakeAnim();
                        _ItemBg.gameObject.SetActive(false);
                        _ItemImage.transform.localScale = Vector3.one;
                    
                }

                // Trial is shown only while the prop is unusable. For unowned props the in-use
                // button follows CanUse, while owned props keep whatever in-use state the button
                // already had.
                if (pd.CanUse)
                {
                    _TrialButton.gameObject.SetActive(false);

                    if (!pd.IsBuy)
                    {
                        _InUseButton.gameObject.SetActive(true);
                    }
                }
                else
                {
                    _TrialButton.gameObject.SetActive(true);
                    if (!pd.IsBuy)
                    {
                        _InUseButton.gameObject.SetActive(false);
                    }
                }
                // The prop timer label is kept only for usable, unowned props.
                if (pd.CanUse && !pd.IsBuy)
                {
                }
                else
                {
                    _ItemTime.gameObject.SetActive(false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 设置试用时间
    /// </summary>
    /// <param name="str"></param>
    public void SetTryTimeText(string str)
    {
        // Writes into the trial button's child named TimeText.
        _TrialButton.transform.Find("TimeText").GetComponent<Text>().text = str;
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="interval"></param>
    private void ShowCountdownText(long interval)
    {
        // Stops any running countdown first, picks the label for the current tab and starts
        // Countdown with interval seconds.
        time = interval;
        if (null != coroutine)
        {
            StopCoroutine(coroutine);
        }

        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                timeText = _BallTime;
                break;
            case ShopType.ShopItems:
                timeText = _ItemTime;
                break;
            default:
                break;
        }
        coroutine = StartCoroutine(Countdown());
    }

    /// <summary>
    /// 改变球的试用时间显示
    /// </summary>
    /// <param name="str"></param>
    public void ChangeBallTimeText(string str)
    {
        // Writing the text also re-activates the label, because RefreshWindow may have hidden it.
        _BallTime.text = str;
        if (!_BallTime.gameObject.activeInHierarchy)
        {
            _BallTime.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 改变道具的使用中的时间显示
    /// </summary>
    /// <param name="str"></param>
    public void ChangeItemTimeText(string str)
    {
        _ItemTime.text = str;
        if (!_ItemTime.gameObject.activeInHierarchy)
        {
            _ItemTime.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 改变钻石字符
    /// </summary>
    /// <param name="str"></param>
    public void ChangeDiamondText(string str)
    {
        _DiamondText.text = str;
    }

    /// <summary>
    /// 改变时间字符
    /// </summary>
    /// <param name="str"></param>
    public void ChangeTimeText(string str)
    {
        // The main and choose time labels get the same string and are activated; an empty string
        // blanks them but leaves them active.
        _TimeText.text = str;
        _ChooseTimeText.text = str;
        if (!_TimeText.gameObject.activeInHierarchy)
        {
            _TimeText.gameObject.SetActive(true);
        }
        if (!_ChooseTimeText.gameObject.activeInHierarchy)
        {
            _ChooseTimeText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 改变价格
    /// </summary>
    /// <param name="str"></param>
    public void ChangePrice(string str)
    {
        // The price text is the buy button's child named Price.
        _BuyButton.transform.Find("Price").GetComponent<Text>().text = str;
    }

    /// <summary>
    /// 强制跳转
    /// </summary>
    public void ChangeCenter(ShopType shopType, int id, bool isGuide = false)
    {
        // Guided jump to one entry: _isGuide and _ShopType are set first, so InitWindow and
        // BuyButtonOnClick see the guided state.
        _isGuide = isGuide;
        _ShopType = shopType;
        switch (shopType)
        {
            case ShopType.ShopBalls:
                ShowWindow(shopType);
                // The ball case hides the back button, diamond panel, tab buttons, window text and
                // hint button, so the reveal in ShowBallInfo plays without navigation;
                // ShowBallInfo shows them again when it ends.
                SetPartitionImage(true);
                transform.Find("High/BackButton").gameObject.SetActive(false);
                _DiamondText.transform.parent.gameObject.SetActive(false);
                _BallButton.gameObject.SetActive(false);
                _ItemButton.gameObject.SetActive(false);
                transform.Find("High/BallWindow/Text").gameObject.SetActive(false);
                _BallHintButton.gameObject.SetActive(false);
                EnhanceScrollView ballBar = GetCurrentBar();
                EnhanceItem ballitem = new EnhanceItem();
                // Searches the carousel items for the ShopBall whose Id equals id, and with
                // duplicate ids the last match wins. Inside this case shopType is ShopBalls, so
                // only the first inner branch runs.
                for (int i = 0; i < ballBar.listEnhanceItems.Count; i++)
                {
                    switch (shopType)
                    {
                        case ShopType.ShopBalls:
                            if (ballBar.listEnhanceItems[i].GetComponent<ShopBall>().Id == id)
                            {
                                ballitem = ballBar.listEnhanceItems[i];
                            }
                            break;
                        case ShopType.ShopItems:
                            if (ballBar.listEnhanceItems[i].GetComponent<ShopProp>().Id == id)
                            {
                                ballitem = ballBar.listEnhanceItems[i];
                            }
                            break;
                        default:
                            break;
                    }
                }
                // The image stays hidden and the background is dimmed to alpha 0.19 until the
                // tall-stretch step of ShowBallInfo restores both.
                _BallImage.gameObject.SetActive(false);
                _BallBg.parent.GetComponent<Image>().color = new Color(1, 1, 1, 0.19f);
                // Centres the carousel on the found item before InitWindow reads curCenterItem, so
                // the panel shows the target entry; the Low area stays hidden during the reveal.
                ballBar.SetHorizontalTargetItemIndex(ballitem);
                InitWindow(shopType);
                transform.Find("Low").gameObject.SetActive(false);
                StartCoroutine(ShowBallInfo());
                break;
            case ShopType.ShopItems:
                // The prop case only shows the tab, centres the matching ShopProp item and fills
                // the panel, without the guided overlay or the reveal.
                ShowWindow(shopType);
                EnhanceScrollView propBar = GetCurrentBar();
                EnhanceItem propitem = new EnhanceItem();
                for (int i = 0; i < propBar.listEnhanceItems.Count; i++)
                {
                    switch (shopType)
                    {
                        case ShopType.ShopBalls:
                            if (propBar.listEnhanceItems[i].GetComponent<ShopBall>().Id == id)
                            {
                                propitem = propBar.listEnhanceItems[i];
                            }
                            break;
                        case ShopType.ShopItems:
                            if (propBar.listEnhanceItems[i].GetComponent<ShopProp>().Id == id)
                            {
                                propitem = propBar.listEnhanceItems[i];
                            }
                            break;
                        default:
                            break;
                    }
                }                
                propBar.SetHorizontalTargetItemIndex(propitem);
                InitWindow(shopType);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reveal played after ChangeCenter. After 0.2 s the ball image scales to 2.5, stretches tall,
    /// stretches wide, returns to 2.5 and settles at 1, taking 1.4 s in all. The image stays hidden
    /// until the tall stretch ends, so the first 0.6 s of scaling is not seen.
    /// </summary>
    private IEnumerator ShowBallInfo()
    {
        yield return new WaitForSeconds(.2f);
        Sequence seq = DOTween.Sequence();
        Tween grow = _BallImage.transform.DOScale(new Vector3(2.5f,2.5f,1),.4f);
        Tween stretchTall = _BallImage.transform.DOScale(new Vector3(2.2f, 2.6f,1), .2f).OnComplete(() =>
        {
            _BallBg.parent.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            _BallImage.gameObject.SetActive(true);
        });
        Tween stretchWide = _BallImage.transform.DOScale(new Vector3(2.8f, 1.8f,1), .2f);
        Tween settle = _BallImage.transform.DOScale(Vector3.one, .4f);
        Tween regrow = _BallImage.transform.DOScale(new Vector3(2.5f,2.5f,1), .2f);
        // Playback follows the order of the Append calls, so regrow plays before settle even
        // though it is declared after it.
        seq.Append(grow).Append(stretchTall).Append(stretchWide).Append(regrow).Append(settle).OnComplete(() =>
        {
            // Once the ball settles, the detail panel opens and the hidden navigation returns. The
            // partition image goes away, and the black partition and hand animation appear, with
            // the text chosen by IsTestUser.
            OpenInfo();
            transform.Find("High/BackButton").gameObject.SetActive(true);
            _DiamondText.transform.parent.gameObject.SetActive(true);
            _BallButton.gameObject.SetActive(true);
            _ItemButton.gameObject.SetActive(true);
            transform.Find("High/BallWindow/Text").gameObject.SetActive(true);
            transform.Find("Low").gameObject.SetActive(true);
            SetPartitionImage(false);
            // Assigning transform.parent keeps the world position; SetSiblingIndex(1) sets its
            // drawing order among Low's children.
            _blackPartition.transform.parent = this.transform.Find("Low");
            _blackPartition.transform.SetSiblingIndex(1);
            _blackPartition.SetActive(true);
            if (GameData.IsTestUser)
            {
                _blackPartition.transform.Find("Image/Text").GetComponent<Text>().text = LocalizationManager.GetTranslation("Watch a video to try Laser Ball for 20 minutes");
            }
            else
            {
                _blackPartition.transform.Find("Image/Text").GetComponent<Text>().text = LocalizationManager.GetTranslation("Watch a video to try Laser Ball for 24 hrs");
            }
            _HandAnima.SetActive(true);
        });
    }

    /// <summary>
    /// 判断是否居中
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool JudgeIsCenter(string name)
    {
        // Matches by name, not by id, against the cached bd or pd of the current tab; it returns
        // false when that data is not cached yet, and true for any other shop type.
        bool isCenter = true;
        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                if (bd == null)
                    return false;
                if (name == bd.BallName)
                {
                    isCenter = true;
                }
                else if (name != bd.BallName)
                {
                    isCenter = false;
                }
                break;
            case ShopType.ShopItems:
                if (pd == null)
                    return false;
                if (name == pd.PropName)
                {
                    isCenter = true;
                }
                else if (name != pd.PropName)
                {
                    isCenter = false;
                }
                break;
            default:
                break;
        }
        return isCenter;
    }

    /// <summary>
    /// 开始购买动画
    /// </summary>
    public void BuyPlayAnim()
    {
        // The partition image is shown for the whole effect and hidden in the completion callback;
        // the buy, small choose, trial and in-use buttons are hidden first.
        SetPartitionImage(true);
        _BuyButton.gameObject.SetActive(false);
        _SmallChooseButton.gameObject.SetActive(false);
        _TrialButton.gameObject.SetActive(false);
        _InUseButton.gameObject.SetActive(false);
        // The start height is captured before any tween, so the prop drops back to exactly where
        // it began.
        float itemStartY = _ItemImage.transform.localPosition.y;
        Sequence seq = DOTween.Sequence();
        // The background starts spinning at once through Update; the ball's own spin starts only
        // after the turn-back step.
        isBgSpinning = true;
        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                // Ball effect, 2.35 s: the background grows from 0.5 to 1.5 over 1 s while the
                // ball turns 1800 degrees (five turns). Then the ball turns back 270 degrees while
                // the background settles to 1, and the choose button, starting at scale zero, pops
                // to 1.2 and settles at 1.
                _ChooseButton.transform.localScale = Vector3.zero;
                _ChooseButton.gameObject.SetActive(true);
                _BallBg.gameObject.SetActive(true);
                _BallBg.localScale = new Vector3(0.5f, 0.5f, 1f);
                Tween ballBgGrow = _BallBg.DOScale(new Vector3(1.5f, 1.5f, 1f),1f);
                Tween ballSpin = _BallImage.transform.DORotate(new Vector3(0,0, 1800),1f,RotateMode.WorldAxisAdd);
                Tween ballTurnBack = _BallImage.transform.DORotate(new Vector3(0,0, -270),1f,RotateMode.WorldAxisAdd).OnComplete(() =>
                {
                    isBallSpinning = true;
                });
                Tween ballBgSettle = _BallBg.DOScale(new Vector3(1f, 1f, 1f),1f);
                Tween chooseButtonPop = _ChooseButton.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), .25f);
                Tween chooseButtonSettle = _ChooseButton.transform.DOScale(new Vector3(1f, 1f, 1f), .1f);
                // Completion calls Refresh so the buttons follow the new owned state, then updates
                // the diamonds and hides the partition image.
                seq.Append(ballBgGrow).Join(ballSpin).Append(ballTurnBack).Join(ballBgSettle).Append(chooseButtonPop).Append(chooseButtonSettle).OnComplete(() =>
                {
                    Refresh();
                    ChangeDiamondText(GameData.Diamond.ToString());
                    SetPartitionImage(false);
                });
                break;
            case ShopType.ShopItems:
                // Prop effect, 1.8 s. The background grows from 0 to 1.5 in 0.5 s while the prop
                // rises 16 units and scales to 1.25. It then shrinks to 0.5 while the prop drops
                // back to scale 1, and settles to 1 in 0.7 s, after which the shake loop starts.
                _ChooseButton.gameObject.SetActive(false);
                _ItemBg.gameObject.SetActive(true);
                _ItemBg.localScale = new Vector3(0, 0, 1f);
                Tween itemBgGrow = _ItemBg.DOScale(new Vector3(1.5f, 1.5f, 1f), .5f);
                Tween itemRise = _ItemImage.transform.DOLocalMoveY(itemStartY + 16, .2f);
                Tween itemGrow = _ItemImage.transform.DOScale(new Vector3(1.25f, 1.25f, 1f), .2f);
                Tween itemBgShrink = _ItemBg.DOScale(new Vector3(.5f, .5f, 1f), .6f);
                Tween itemDrop = _ItemImage.transform.DOLocalMoveY(itemStartY, .2f);
                Tween itemShrink = _ItemImage.transform.DOScale(new Vector3(1f, 1f, 1f), .2f);
                Tween itemBgSettle = _ItemBg.DOScale(new Vector3(1f, 1f, 1f), .7f).OnComplete(() =>
                {
                    isShake = true;
                });
                seq.Append(itemBgGrow).Join(itemRise).Join(itemGrow).Append(itemBgShrink).Join(itemDrop).Join(itemShrink).Append(itemBgSettle).OnComplete(() =>
                {
                    SetPartitionImage(false);
                    ShakeAnim();
                });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 道具晃动
    /// </summary>
    void ShakeAnim()
    {
        // Kills any previous loop, so repeated RefreshWindow calls do not stack loops on
        // _ItemImage.
        if (shakeSequence != null)
        {
            shakeSequence.Kill();
            shakeSequence = null;
        }
        shakeSequence = DOTween.Sequence();
        Tween widen = _ItemImage.transform.DOScale(new Vector3(1.2f, 1, 1), .1f);
        Tween grow = _ItemImage.transform.DOScale(new Vector3(1.2f, 1.2f, 1), .1f);
        Tween narrow = _ItemImage.transform.DOScale(new Vector3(1, 1.2f, 1), .1f);
        Tween restore = _ItemImage.transform.DOScale(new Vector3(1, 1, 1), .1f);
        Tween hold = _ItemImage.transform.DOScale(new Vector3(1f, 1f, 1f), .8f);
        // One cycle is four 0.1 s squash steps and a 0.8 s hold at scale 1, 1.2 s in all;
        // SetLoops(-1) repeats it until it is killed.
        shakeSequence.Append(widen).Append(grow).Append(narrow).Append(restore).Append(hold).SetLoops(-1);
        isShake = false;
    }

    void StopShakeAnim()
    {
        // Kills the loop but leaves the current scale; the caller in RefreshWindow resets
        // _ItemImage to scale 1 right after.
        shakeSequence.Kill();
        shakeSequence = null;
    }


    public EnhanceScrollView GetCurrentBar()
    {
        EnhanceScrollView enhanceView;
        // Any type other than ShopBalls yields the prop carousel.
        if (_ShopType == ShopType.ShopBalls)
            enhanceView = _BallsBar;
        else
            enhanceView = _ItemsBar;
        return enhanceView;
    }

    /// <summary>
    /// 忽略遮罩状态
    /// </summary>
    /// <param name="istrue"></param>
    public void SetPartitionImage(bool istrue)
    {
        // Switched on by BuyPlayAnim and ChangeCenter, and off when their effects end or a trial
        // starts.
        _PartitionImage.SetActive(istrue);
    }

    /// <summary>
    /// 关闭黑☞遮罩
    /// </summary>
    public void CloseBlackPartitionImage()
    {
        // Does the same hiding as the end of TrialButtonOnClick, but leaves the partition image
        // alone.
        _blackPartition.SetActive(false);
        _HandAnima.SetActive(false);
    }
    public void loadAnimaitonEvent()
    {
        // Rebuilds shopBalls from the ball prefab in ballInfoList order. Entries with Skill set
        // are skipped unless TiptEnd is also set, and a skipped entry adds null, so the indices
        // stay aligned.
        shopBalls.Clear();
        GameObject go = null;
        for (int i = 0; i < SkillBallCtrl.Instance.ballInfoList.Count; i++)
        {
            // GameData.SelectTheme follows the ball marked CurrentUse; if several are marked, the
            // last one wins.
            if (SkillBallCtrl.Instance.ballInfoList[i].CurrentUse)
            {
                GameData.SelectTheme = SkillBallCtrl.Instance.ballInfoList[i].BallId;
            }
            if (SkillBallCtrl.Instance.ballInfoList[i].Skill)
            {
                if (SkillBallCtrl.Instance.ballInfoList[i].TiptEnd)
                {
                    go = Instantiate(ball, ball.transform.position, Quaternion.identity);
                }
            }
            else
            {
                go = Instantiate(ball, ball.transform.position, Quaternion.identity);
            }
            if (go != null)
            {
                shopBalls.Add(go.GetComponent<ShopBall>());
                go.transform.SetParent(_BallsBar.transform);
                go.transform.localScale = Vector3.one;
                go.GetComponent<ShopBall>().Id = SkillBallCtrl.Instance.ballInfoList[i].BallId;
                go.GetComponent<ShopBall>().Init();
                go = null;
            }
            else
            {
                shopBalls.Add(null);
            }
        }

        // Scrolls the list back to the top, since 1 is the top in ScrollRect's normalized
        // coordinates.
        ScrollRectTransform.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

        SkillBallCtrl.Instance.SkillBallIsTerm();
        // Both panels are nudged in 0.01 s, bottom 5 world units along x and top 2 along y, while
        // the bounce sequences start at the same time. The bottom goes to local x -20 then 0, and
        // the top to local y 647 then 667, each step taking 0.2 s; SetUpdate(true) makes the
        // bounces ignore Time.timeScale.
        bottomView.transform.DOMove(new Vector3(bottomView.transform.position.x + 5, bottomView.transform.position.y, 0), 0.01f);
        topView.transform.DOMove(new Vector3(topView.transform.position.x, topView.transform.position.y + 2, 0), 0.01f);
        bottomBounce = DOTween.Sequence().Append(bottomView.transform.DOLocalMoveX(-20,0.2f)).Append(bottomView.transform.DOLocalMoveX(0,0.2f)).SetUpdate(true);
        topBounce = DOTween.Sequence().Append(topView.transform.DOLocalMoveY(640 + 7, 0.2f)).Append(topView.transform.DOLocalMoveY(660 + 7,0.2f)).SetUpdate(true);


    }
    

    void OnDestroy()
    {
        base.OnDestroy();
        // Stops the countdown and stores the close time as DateTime ticks in a string. It then
        // calls SkillBallCtrl's SetBallInfo and SetPropInfo, removes the escape handler added in
        // Awake, dispatches CLOSE_SHOP and restores height matching on the canvas.
        if (null != coroutine)
        {
            StopCoroutine(coroutine);
        }
        GameData.LastDate = System.DateTime.Now.Ticks.ToString();
        SkillBallCtrl.Instance.SetBallInfo();
        SkillBallCtrl.Instance.SetPropInfo();
        EscapeManager.RemoveEscape();
        EventCenter.Dispatch("CLOSE_SHOP", null);
        MyCanvas.Main.SetScaleFactorMatchHeight();
        _isGuide = false;
    }

    void OnApplicationPause(bool state)
    {
        // Going to the background records the time as ticks; coming back runs Refresh, which
        // re-inits every ball entry and the panel.
        if (state)
        {
            GameData.LastDate = System.DateTime.Now.Ticks.ToString();
        }
        else
        {
            Refresh();
        }
    }

    void Update()
    {
        // Rotation is a fixed amount per frame, so the speed depends on frame rate. At 60 frames
        // per second the background turns 30 degrees a second and the ball 150 degrees a second,
        // in opposite directions.
        if (isBgSpinning && _ShopType == ShopType.ShopBalls)
        {
            _BallBg.Rotate(-Vector3.forward, .5f);
        }
        else if (isBgSpinning && _ShopType == ShopType.ShopItems)
        {
            _ItemBg.Rotate(-Vector3.forward, .5f);
        }
        if (isBallSpinning && _ShopType == ShopType.ShopBalls)
        {
            _BallImage.transform.Rotate(Vector3.forward, .25f * 10);
        }

        // Pressing H starts the ShowBallInfo reveal directly.
        if (Input.GetKeyDown(KeyCode.H))
        {
            StartCoroutine(ShowBallInfo());
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        // Re-inits every non-null ShopBall, then the coin label, which shows GameData.Diamond, and
        // then the panel.
        if (shopBalls != null)
        {
            foreach (var shopBall in shopBalls)
            {
                if (shopBall != null)
                {
                    shopBall.Init();
                }
            }
        }
        coinText.text = GameData.Diamond.ToString();
        RefreshWindow();
    }

    private void InitAdView()
    {
        // t is the seconds since GameData.StartTime, and the wait before the video offer depends
        // on coins. Over 2000 coins waits 7200 s and enables the button only while CurrentCount is
        // 5 or less; over 1000 waits 600 s; otherwise 120 s. For example, 1500 coins with t at 450
        // shows a 150 s countdown, and exactly 2000 coins falls in the 600 s tier.
        long t = TimeUtils.GetCurrentSecond() - GameData.StartTime;

        if (GameData.Coin > 2000)
        {
            if (t >= 60 * 120)
            {
                ShowWatchVideo(GameData.CurrentCount > 5 ? false : true);
            }
            else
            {
                ShowCountdown(60 * 120 - t);
            }
        }
        else if (GameData.Coin > 1000)
        {
            if (t >= 60 * 10)
            {
                ShowWatchVideo(true);

            }
            else
            {
                ShowCountdown(60 * 10 - t);
            }

        }
        else
        {
            if (t >= 60 * 2)
            {
                ShowWatchVideo(true);

            }
            else
            {
                ShowCountdown(60 * 2 - t);
            }
        }
    }

    /// <summary>
    /// 显示观看视频
    /// </summary>
    void ShowWatchVideo(bool state)
    {
        // Ok1 offers the video and Ok2 shows the countdown, one visible at a time; state only
        // enables or disables the Ok1 button, which stays shown either way.
        adViewTransform.Find("Ok1").gameObject.SetActive(true);
        adViewTransform.Find("Ok1").GetComponent<Button>().enabled = state;
        adViewTransform.Find("Ok2").gameObject.SetActive(false);
        adViewTransform.Find("Ok1/watchCoinsText").GetComponent<Text>().text = "+ " + GameConstants.WATCH_VIDEO_OBTAIN_COIN;
    }

    /// <summary>
    /// 显示观看视频倒计时
    /// </summary>
    void ShowCountdown(long interval)
    {
        // Starts the countdown the same way as ShowCountdownText, and also swaps Ok1 for Ok2; the
        // running time is written to the tab's time label.
        time = interval;
        adViewTransform.Find("Ok1").gameObject.SetActive(false);
        adViewTransform.Find("Ok2").gameObject.SetActive(true);
        if (null != coroutine)
        {
            StopCoroutine(coroutine);
        }
        switch (_ShopType)
        {
            case ShopType.ShopBalls:
                timeText = _BallTime;
                break;
            case ShopType.ShopItems:
                timeText = _ItemTime;
                break;
            default:
                break;
        }
        coroutine = StartCoroutine(Countdown());
    }

    /// <summary>
    /// 倒计时协程
    /// </summary>
    /// <returns></returns>
    IEnumerator Countdown()
    {
        // Ticks once a second and writes hours, minutes and seconds in two digits each; for
        // example, time 3725 becomes 3724 and shows 01 : 02 : 04.
        while (time > 0)
        {
            yield return new WaitForSeconds(1);
            time--;
            timeText.text = string.Format("{0:D2}", (time / 60 / 60)) + " : " + string.Format("{0:D2}", (time / 60 % 60)) + " : " + string.Format("{0:D2}", (time % 60));
        }

        // RefreshWindow runs only when the count reaches exactly zero; a starting interval below
        // zero skips both the loop and the refresh, and stopping the coroutine early skips it as
        // well.
        if (time == 0)
        {
            RefreshWindow();
        }
    }
    public override void ReturnLastView()
    {
        // Closes the shop the same way as the back button, which lets OnDestroy do the saving.
        MyCanvas.Main.RemoveView(this);
    }

    IEnumerator DelayLeaveShopList()
    {
        // Waits 0.01 s, then fades; during the fade the canvas returns to its root view, and the
        // main menu re-inits its ad view, its home animation and its contents.
        yield return new WaitForSeconds(.01f);
        ViewTransition.Fade(() =>
        {
            MyCanvas.Main.ReturnRoot();
            MainMenuView.Instance.InitAdView();
            MainMenuView.Instance.loadHomePageAnimation();
            MainMenuView.Instance.Refresh();
        });
    }

    public void DoCoin()
    {

        // A running punch is killed and the scale reset first, so rapid calls restart the effect
        // from scale 1 instead of stacking.
        if (coinTween != null)
        {
            coinTween.Kill();
            coinText.transform.localScale = Vector3.one;
        }

        // Punches by 0.3 on each axis over 0.6 s, with vibrato 10 and elasticity 1; the scale is
        // set back to 1 when done.
        coinTween = coinText.transform.DOPunchScale(Vector3.one * .3f, .6f, 10, 1).OnComplete(() =>
        {
            coinText.transform.localScale = Vector3.one;
        });
    }

    /// <summary>
    /// 看视频
    /// </summary>
    public void AdClick()
    {
        // When the video completes, StartTime is reset to now, which restarts the waiting period
        // computed in InitAdView; coins are then added and the screen refreshed. On failure a
        // ToastView instance is ensured and a message is shown.
        AppUtils.Instance.ShowVideoAD("YOUR_REWARDED_VIDEO_PLACEMENT_ID", (state) =>
       {
           if (state)
           {
               GameData.StartTime = TimeUtils.GetCurrentSecond();
               GameData.ChangeCoin(GameConstants.WATCH_VIDEO_OBTAIN_COIN);
               Refresh();
           }
           else
           {
               View<ToastView>.GetInstance();
               ToastView.Instance.ShowToast("Failed to load video!", 1);
           }
       });
    }
}
