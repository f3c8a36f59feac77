/*
 * Shop list item for the ball whose index is Id. It shows that ball's selection, lock state, image
 * and trial timer, and handles the select, trial, buy and coin-unlock actions. Ball state lives in
 * SkillBallCtrl.Instance.ballInfoList, held here as list, which is the same list object; sprites
 * come from BallConfig's list at the same index. Every item subscribes in Awake to SkillBallCtrl's
 * static start and end events and filters by Id, so Uninstall must be called before the item goes
 * away or the static events keep referencing it. A successful trial raises onStatrSkill, whose
 * handler calls WatchVideos, and then calls ChooseOnClick, which succeeds because WatchVideos has
 * just made the ball usable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopBall : MonoBehaviour
{
    //商品的ID
    public int Id;
    //间隔时间
    long interval;

    //商品状态相关组件
    private GameObject SelectBg;
    private GameObject BallImage;
    private GameObject PriceBg;
    private GameObject Skill;
    private GameObject SkillVideo;
    private GameObject SkillTime;
    private GameObject Ordinary;
    private GameObject Light;
    private GameObject Hang;

    //球的价格
    private Text PriceText;
    //技能球的剩余时间
    private Text SkillTimeText;

    //列表数据 
    List<BallData> list;

    /// <summary>
    /// Local positions that the guide hand loops between in Guide.
    /// </summary>
    Vector3 startPos = new Vector3(94, -96, 0);
    Vector3 endPos = new Vector3(65, -74, 0);

    private void Awake()
    {
        SkillBallCtrl.onStatrSkill += StatrSkill;
        SkillBallCtrl.onEndSkill += EndSkill;
        list = SkillBallCtrl.Instance.ballInfoList;
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    public void Uninstall()
    {
        SkillBallCtrl.onStatrSkill -= StatrSkill;
        SkillBallCtrl.onEndSkill -= EndSkill;
    }

    /// <summary>
    /// 开始技能
    /// </summary>
    /// <param name="id"></param>
    private void StatrSkill(int id)
    {
        // Every item receives the event, but only the item for this ball starts its trial.
        if (id == Id)
        {
            WatchVideos();
        }
    }

    /// <summary>
    /// 结束技能
    /// </summary>
    /// <param name="id"></param>
    private void EndSkill(int id)
    {
        if (id == Id)
        {
            // When a trial ends, a ball in use that was never bought is expired through BeOverdue
            // for test users, and a ball not in use and not bought is locked again. Bought balls
            // keep CanUse.
            if (list[Id].CurrentUse)
            {
                if (!list[id].IsBuy)
                {
                    if (GameData.IsTestUser)
                    {
                        SkillBallCtrl.Instance.BeOverdue(list[Id]);
                    }
                }
            }
            else
            {
                if (!list[Id].IsBuy)
                {
                    list[Id].CanUse = false;
                }
            }
            // A value of 0 marks the ball as having no running trial, which Init checks before
            // showing a timer.
            SkillBallCtrl.Instance.ballInfoList[Id].StartTime = 0;
            // The shop may be closed when the timer ends, so it is refreshed only if it is open.
            if (View<ShopView>.Current != null)
                View<ShopView>.Current.Refresh();
        }
    }

    public void OnCountDown(string text)
    {
        // Requires the shop view to be open.
        View<ShopView>.Current.ChangeTimeText(text);
    }
    /// <summary>
    /// 选择操作
    /// </summary>
    public void ChooseOnClick()
    {
        // Only usable balls can be selected. The selection becomes GameData.SelectTheme, and then
        // the choose event and analytics follow.
        if (list[Id].CanUse)
        {
            SkillBallCtrl.Instance.OneSelect(Id);
            SkillBallCtrl.SetOldBallId();
            GameData.SelectTheme = Id;
            SkillBallCtrl.ChangeLastThemeIndex();
            View<ShopView>.Current.Refresh();
            Debug.Log("使用成功");
            EventCenter.Dispatch("CHOOSE_SKIN_", SkillBallCtrl.Instance.ballInfoList[Id]);
            Analysis.LogChooseSkinDailyEvent(list[Id].BallName);
        }
        else
        {
            Debug.Log("使用失败");
        }
    }

    /// <summary>
    /// 试用操作
    /// </summary>
    public void TrialOnClick()
    {
        // Dispatched before the ad plays, so it fires whether or not the video completes.
        EventCenter.Dispatch("TRIAL_SKIN", SkillBallCtrl.Instance.ballInfoList[Id]);
        AppUtils.Instance.ShowVideoAD("REWARD_VIDEO_AD_ID", delegate (bool state) {
            if (state)
            {
                // Raises the static event directly. The matching item's StatrSkill runs
                // WatchVideos, which sets CanUse so that the ChooseOnClick at the end selects this
                // ball.
                SkillBallCtrl.onStatrSkill(Id);
                Analysis.LogTrialSkinDailySuccessEvent(list[Id].BallName);
                // Test users log the 20 minute trial event and others log the 24 hour one,
                // matching the label that Init shows.
                if (GameData.IsTestUser)
                {
                    Analysis.LogTrySkinDailySuccess20minEvent(list[Id].BallName);
                }
                else
                {
                    Analysis.LogTrySkinDailySuccess24hrsEvent(list[Id].BallName);
                }
                EventCenter.Dispatch("TRIAL_SKIN_SUCCESS", SkillBallCtrl.Instance.ballInfoList[Id]);
                ParameterType pt = new ParameterType { ST = SpendType.Try, Id = Id };
                EventCenter.Dispatch("GUIDER_SHOP_BALL", pt);
                ChooseOnClick();
            }
            else
            {
                View<ToastView>.GetInstance();
                // When the ad fails, a one second toast is shown and nothing is granted.
                ToastView.Instance.ShowToast(I2.Loc.LocalizationManager.GetTermTranslation("Video_Load_ Failure"), 1f);
            }
        });
    }

    /// <summary>
    /// 购买操作
    /// </summary>
    public void BuyOnClick(bool isGuide = false)
    {
        // Price is a float truncated to int, so a price of 99.9 costs 99.
        int goldCost = (int)SkillBallCtrl.Instance.ballInfoList[Id].Price;
        // Dispatched before the balance check, so failed attempts raise it too.
        EventCenter.Dispatch("BUY_SKIN", SkillBallCtrl.Instance.ballInfoList[Id]);
        // Paid in diamonds, and an equal balance is enough: 100 diamonds buy a ball priced 100 and
        // leave 0.
        if (GameData.Diamond >= goldCost)
        {
            SkillBallCtrl.Instance.ballInfoList[Id].IsBuy = true;
            SkillBallCtrl.Instance.ballInfoList[Id].CanUse = true;
            AppUtils.Instance.Log("商城道具购买成功");
            GameData.ChangeDiamond(-goldCost);
            View<ShopView>.Current.ChangeDiamondText(GameData.Diamond.ToString());
            View<ShopView>.Current.BuyPlayAnim();
            SoundManager.Play(SoundManager.SoundType.purchase);
            // An object named after the ball exists while its trial timer runs. Raising onEndSkill
            // ends that trial, and because IsBuy is already true, EndSkill leaves the ball usable.
            if (GameObject.Find(list[Id].BallName) != null)
            {
                if (SkillBallCtrl.onEndSkill != null)
                    SkillBallCtrl.onEndSkill(Id);
            }
            // The purchase analytic is skipped only for a guided purchase of Laser Ball.
            if (!isGuide || SkillBallCtrl.Instance.ballInfoList[Id].BallName != "Laser Ball")
            {
                Analysis.LogBuySkinDailySuccessEvent(SkillBallCtrl.Instance.ballInfoList[Id].BallName);
            }
            EventCenter.Dispatch("BUY_SKIN_SUCCESS", SkillBallCtrl.Instance.ballInfoList[Id]);
            ParameterType pt = new ParameterType { ST = SpendType.Buy, Id = Id };
            EventCenter.Dispatch("GUIDER_SHOP_BALL", pt);
            Debug.Log("购买成功");
        }
        else
        {
            Debug.Log("购买失败");
            View<ShopView>.Current.DoCoin();
            // With too few diamonds, the shop plays its DoCoin feedback and the diamond supplies
            // view opens.
            MyCanvas.Main.IntoView(View<DiamondSuppliesView>.Info);
            SoundManager.Play(SoundManager.SoundType.getItem);
        }
    }

    /// <summary>
    /// 购买/选择操作
    /// </summary>
    public void BuyOrSelect()
    {
        // A usable ball is selected with the same steps as ChooseOnClick, but without the event
        // and analytics.
        if (list[Id].CanUse)
        {
            SkillBallCtrl.Instance.OneSelect(Id);
            SkillBallCtrl.SetOldBallId();
            GameData.SelectTheme = Id;
            SkillBallCtrl.ChangeLastThemeIndex();
            View<ShopView>.Current.Refresh();
        }
        else if (list[Id].Skill)
        {
            // A locked skill ball opens the video view for that ball instead of being bought.
            View<BallVideoView>.GetInstance();
            View<BallVideoView>.Current.SetText(Id);
        }
        else
        {
            // Other locked balls cost a flat 200 coins, and exactly 200 is enough. A balance of
            // 250 drops to 50 while UseCoin grows by 200.
            if (GameData.Coin < 200)
            {
                View<ShopView>.Current.DoCoin();
                SoundManager.Play(SoundManager.SoundType.getItem);
            }
            else
            {
                list[Id].CanUse = true;
                SkillBallCtrl.Instance.OneSelect(Id);
                AppUtils.Instance.Log("商城道具购买成功");
                Analysis.LogShopPropBuySuccessEvent();
                GameData.ChangeCoin(-200);
                GameData.UseCoin += 200;
                SkillBallCtrl.SetOldBallId();
                GameData.SelectTheme = Id;
                SkillBallCtrl.ChangeLastThemeIndex();
                View<ShopView>.Current.Refresh();
                SoundManager.Play(SoundManager.SoundType.color_coins);
            }
        }
    }

    /// <summary>
    /// 生成技能球后刷新技能球
    /// </summary>
    public void WatchVideos()
    {
        //设置记录时长
        list[Id].StartTime = TimeUtils.GetCurrentSecond();
        list[Id].CanUse = true;
        View<ShopView>.Current.Refresh();
        // GameObject.Find looks up an active object by the ball's name. A repeat trial reuses the
        // existing SkillBall and only resets its start time, so no second timer object is created
        // for the same name.
        if (GameObject.Find(list[Id].BallName) == null)
        {
            //创建技能球
            GameObject go = new GameObject();
            go.name = list[Id].BallName;
            SkillBall sb = go.AddComponent<SkillBall>();
            sb.id = list[Id].BallId;
            sb.startTime = list[Id].StartTime;
            SkillBallCtrl.Instance.skillBallList.Add(sb);
        }
        else
        {
            //刷新
            SkillBall sb = GameObject.Find(list[Id].BallName).GetComponent<SkillBall>();
            sb.startTime = list[Id].StartTime;
        }
        // The countdown coroutine starts after the SkillBall is in place, whether it is new or
        // refreshed.
        SkillBallCtrl.Instance._StartCoroutine();
    }

    /// <summary>
    /// 初始化Item显示状态
    /// </summary>
    public void Init()
    {
        //判断是否有选定
        if (list[Id].CurrentUse)
        {
            // The Select marker shows only for the ball currently in use.
            transform.Find("Select").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Select").gameObject.SetActive(false);
        }
        //设置图片
        transform.Find("Image").GetComponent<Image>().sprite = BallConfig.Instance.ballInfoList[Id].BallImage;
        //是否是技能
        if (list[Id].Skill)
        {
            // A nonzero StartTime means a trial was started. The remaining time is BALL_TIME minus
            // the elapsed seconds, and it is shown only when IsTerm reports false for that
            // interval.
            if (list[Id].StartTime != 0)
            {
                //获取间隔时间
                interval = TimeUtils.GetCurrentSecond() - list[Id].StartTime;
                //判断是否在计时
                if (!SkillBallCtrl.Instance.IsTerm(interval))
                {
                    //计算剩余时间
                    long time = GameConstants.BALL_TIME - interval;
                    string text = string.Empty;
                    if (GameData.IsTestUser)
                    {
                        // Test users see mm:ss. With 3725 seconds left, 3725 / 60 % 60 = 2 and
                        // 3725 % 60 = 5, giving 02:05.
                        text = string.Format(string.Format("{0:D2}", (int)(time) / 60 % 60) + ":" + string.Format("{0:D2}", ((int)(time) % 60)));
                    }
                    else
                    {
                        // Other users see hh:mm:ss, so 3725 seconds gives 01:02:05. The hour part
                        // wraps at 60.
                        text = string.Format(string.Format("{0:D2}", (int)(time) / 60 / 60 % 60) + ":"
                            + string.Format("{0:D2}", (int)(time) / 60 % 60) + ":"
                            + string.Format("{0:D2}", ((int)(time) % 60)));
                    }
                    // Only the item currently centered in the shop writes the timer text.
                    if (View<ShopView>.Current.JudgeIsCenter(SkillBallCtrl.Instance.ballInfoList[Id].BallName))
                    {
                        View<ShopView>.Current.ChangeTimeText(text);
                    }
                }
            }

        }
        //判断是否购买
        if (list[Id].CanUse)
        {
            // Usable balls and the centered item are drawn white, and other locked items are
            // grayed.
            transform.Find("Image").GetComponent<Image>().color = Color.white;
        }
        else
        {
            //判断是不是中心Item
            if (!View<ShopView>.Current.JudgeIsCenter(list[Id].BallName))
            {
                transform.Find("Image").GetComponent<Image>().color = Color.gray;
            }
            else
            {
                transform.Find("Image").GetComponent<Image>().color = Color.white;
            }
        }
        //设置视频时间
        if (GameData.IsTestUser)
        {
            // The trial length label matches the analytics split in TrialOnClick: 20min for test
            // users and 24hour for others.
            View<ShopView>.Current.SetTryTimeText("20min");
        }
        else
        {
            View<ShopView>.Current.SetTryTimeText("24hour");
        }
    }

    /// <summary>
    /// 转换显示状态
    /// </summary>
    /// <param name="IsSwitch">是否显示计时器</param>
    private void SkillSwitch(bool IsSwitch)
    {
        // Passing true shows the timer and hides the video button, and passing false does the
        // reverse.
        SkillVideo.SetActive(!IsSwitch);
        SkillTime.SetActive(IsSwitch);
    }


    void Guide()
    {
        // Marks the guide as shown, then loops the hand back and forth between startPos and endPos
        // over 0.5 seconds each way.
        list[Id].Guide = true;
        Hang.transform.localPosition = startPos;
        Hang.transform.DOLocalMove(endPos, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

}
