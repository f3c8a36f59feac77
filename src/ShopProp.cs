using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop item, ShopBall's counterpart for props; Id is an index into SkillBallCtrl.Instance.propInfoList.
/// </summary>
public class ShopProp : MonoBehaviour
{
    //道具的ID
    public int Id;
    //间隔时间
    long interval;

    //列表数据
    List<PropData> list;

    private void Awake()
    {
        SkillBallCtrl.propOnStatrSkill += StatrSkill;
        SkillBallCtrl.propOnEndSkill += EndSkill;
        // Holds the same list as SkillBallCtrl, so changes here show there.
        list = SkillBallCtrl.Instance.propInfoList;
    }

    /// <summary>
    /// Items live only while the shop is open, so they stop hearing trial starts when it closes;
    /// like ShopBall, they keep hearing trial ends.
    /// </summary>
    private void OnDestroy()
    {
        SkillBallCtrl.propOnStatrSkill -= StatrSkill;
    }

    /// <summary>
    /// 开始技能
    /// </summary>
    private void StatrSkill(int id)
    {
        if (id == Id)
        {
            WatchVideos();
        }
    }

    /// <summary>
    /// 结束技能
    /// </summary>
    private void EndSkill(int id)
    {
        if (id == Id)
        {
            // A trial item not bought becomes unusable.
            SkillBallCtrl.Instance.PropBeOverdue(list[Id]);
            // StartTime 0 marks that no trial timer is running.
            list[Id].StartTime = 0;
            // An item closed with the shop is destroyed; only a live one, in the open shop, refreshes it.
            if (this != null)
            {
                Init();
                View<ShopView>.Current.RefreshWindow();
            }
        }
    }

    public void OnCountDown(string text)
    {
        View<ShopView>.Current.ChangeTimeText(text);
    }

    /// <summary>
    /// 试用操作
    /// </summary>
    public void TrialButtonOnClick()
    {
        EventCenter.Dispatch("TRIAL_ITEM", list[Id]);
        // The trial starts only if the rewarded video succeeds; otherwise a load-failure toast
        // shows.
        AppUtils.Instance.ShowVideoAD("REWARD_VIDEO_AD_ID", delegate (bool state) {
            if (state)
            {
                SkillBallCtrl.propOnStatrSkill(Id);
                Analysis.LogTrialItemDailySuccessEvent(list[Id].PropName);
                if (GameData.IsTestUser)
                {
                    Analysis.LogTryItemDailySuccess20minEvent(list[Id].PropName);
                }
                else
                {
                    Analysis.LogTryItemDailySuccess24hrsEvent(list[Id].PropName);
                }
                EventCenter.Dispatch("TRIAL_ITEM_SUCCESS", list[Id]);
                ParameterType pt = new ParameterType { ST = SpendType.Try, Id = Id };
                EventCenter.Dispatch("GUIDER_SHOP_ITEM", pt);
            }
            else
            {
                View<ToastView>.GetInstance();
                ToastView.Instance.ShowToast(I2.Loc.LocalizationManager.GetTermTranslation("Video_Load_ Failure"), 1f);
            }
        });
    }

    /// <summary>
    /// 购买操作
    /// </summary>
    public void BuyButtonOnClick(bool isGuide = false)
    {
        int goldCost = list[Id].Price;
        EventCenter.Dispatch("BUY_ITEM", list[Id]);
        if (GameData.Diamond >= goldCost)
        {
            list[Id].IsBuy = true;
            list[Id].CanUse = true;
            AppUtils.Instance.Log("商城道具购买成功");
            GameData.ChangeDiamond(-goldCost);
            View<ShopView>.Current.ChangeDiamondText(GameData.Diamond.ToString());
            View<ShopView>.Current.BuyPlayAnim();
            SoundManager.Play(SoundManager.SoundType.purchase);
            // An item that is on a running trial ends its timer once bought.
            if (GameObject.Find(list[Id].PropName) != null)
            {
                SkillBallCtrl.propOnEndSkill(Id);
            }
            // Purchases made in the guided flow are not logged.
            if (!isGuide)
            {
                Analysis.LogBuyItemDailySuccessEvent(list[Id].PropName);
            }
            Init();
            EventCenter.Dispatch("BUY_ITEM_SUCCESS", list[Id]);
            ParameterType pt = new ParameterType { ST = SpendType.Buy, Id = Id };
            EventCenter.Dispatch("GUIDER_SHOP_ITEM", pt);
            Debug.Log("购买成功");
        }
        else
        {
            Debug.Log("购买失败");
            View<ShopView>.Current.DoCoin();
            MyCanvas.Main.IntoView(View<DiamondSuppliesView>.Info);
            SoundManager.Play(SoundManager.SoundType.getItem);
        }
    }

    /// <summary>
    /// 试用成功后开始计时
    /// </summary>
    private void WatchVideos()
    {
        list[Id].StartTime = TimeUtils.GetCurrentSecond();
        list[Id].CanUse = true;
        Init();
        View<ShopView>.Current.RefreshWindow();
        // A timer object named after the item is created once and then only has its start time
        // reset, so repeat videos restart the trial.
        GameObject go = GameObject.Find(list[Id].PropName);
        if (go == null)
        {
            go = new GameObject();
            go.name = list[Id].PropName;
            SkillProp sp = go.AddComponent<SkillProp>();
            sp.id = list[Id].Id;
            SkillBallCtrl.Instance.Proptimerlist.Add(sp);
        }
        go.GetComponent<SkillProp>().startTime = list[Id].StartTime;
        SkillBallCtrl.Instance._PropStartCoroutine();
    }

    /// <summary>
    /// 初始化Item显示状态
    /// </summary>
    public void Init()
    {
        // Items have no choosing step: a usable item is in play.
        transform.Find("Select").gameObject.SetActive(list[Id].CanUse);
        transform.Find("Image").GetComponent<Image>().sprite = PropConfig.Instance.propList[Id].PropImage;
        if (list[Id].StartTime != 0)
        {
            interval = TimeUtils.GetCurrentSecond() - list[Id].StartTime;
            // Only a running trial shows its time, and only on the centred item.
            if (!SkillBallCtrl.Instance.PropIsTerm(interval) && View<ShopView>.Current.JudgeIsCenter(list[Id].PropName))
            {
                long time = GameConstants.PROP_TIME - interval;
                // Test users see mm:ss, others hh:mm:ss, as SkillProp counts it down.
                string text = string.Format("{0:D2}", time / 60 % 60) + ":" + string.Format("{0:D2}", time % 60);
                if (!GameData.IsTestUser)
                {
                    text = string.Format("{0:D2}", time / 3600 % 60) + ":" + text;
                }
                View<ShopView>.Current.ChangeTimeText(text);
            }
        }
        // Unusable items are grayed, except the centred one.
        if (list[Id].CanUse || View<ShopView>.Current.JudgeIsCenter(list[Id].PropName))
        {
            transform.Find("Image").GetComponent<Image>().color = Color.white;
        }
        else
        {
            transform.Find("Image").GetComponent<Image>().color = Color.gray;
        }
        if (GameData.IsTestUser)
        {
            View<ShopView>.Current.SetTryTimeText("20min");
        }
        else
        {
            View<ShopView>.Current.SetTryTimeText("24hour");
        }
    }
}
