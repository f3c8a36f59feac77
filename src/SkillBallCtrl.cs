/*
 * Keeps each player's skin and prop records, saves them as JSON in GameData, and runs one-second
 * timers for the timed ones. Start loads both lists or builds them from BallConfig and PropConfig,
 * and migrates old skin saves. It then scans for skins and props still inside their time window
 * and gives each a SkillBall or SkillProp object, which a shared coroutine drives through the
 * static delegates. Expiry paths clear CurrentUse and CanUse and can drop the selection back to
 * skin 0. Shop and guide events only log analytics or set GameData flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillBallCtrl : MonoBehaviour
{
    public delegate void OnCountDown();
    public delegate void OnEndSkill(int id);
    public delegate void OnStatrSkill(int id);
    private const int DataVersion = 2; //这个表示皮肤的一些属性数据，如果要更新数据则要升版，老用户自然会使用新的路线
    private static SkillBallCtrl _instance;
    /// <summary>
    /// Each SkillBall adds its handlers in Start and removes them in EndSkill, so these delegates
    /// hold one handler per live timer.
    /// </summary>
    public static OnStatrSkill onStatrSkill;
    public static OnEndSkill onEndSkill;
    public static OnCountDown onCountDown;
    /// <summary>
    /// These are the per-player skin records, indexed by position. SkillBall uses BallId as an
    /// index into this list, and OneSelect uses its Id argument the same way.
    /// </summary>
    public List<BallData> ballInfoList = new List<BallData>();
    public Coroutine _coroutine;
    /// <summary>
    /// Config template read from BallConfig in Start; NewDate and UpdatedVersion copy their
    /// defaults from it.
    /// </summary>
    private List<BallInfo> list = new List<BallInfo>();
    public List<SkillBall> skillBallList = new List<SkillBall>();
    /// <summary>
    /// One cached one-second wait, reused by both countdown coroutines.
    /// </summary>
    WaitForSeconds _second = new WaitForSeconds(1);

    public List<PropData> propInfoList = new List<PropData>();
    public List<PropInfo> proplist = new List<PropInfo>();

    public delegate void PropOnStatrSkill(int id);
    public delegate void PropOnEndSkill(int id);
    public static PropOnStatrSkill propOnStatrSkill;
    public static PropOnEndSkill propOnEndSkill;
    public static PropOnCountDown propOnCountDown;
    public delegate void PropOnCountDown();
    public Coroutine _Propcoroutine;
    /// <summary>
    /// Live SkillProp timers; PropCountDown invokes propOnCountDown once per entry each second.
    /// </summary>
    public List<SkillProp> Proptimerlist = new List<SkillProp>();
    private SkillBallCtrl() { }
    public static SkillBallCtrl Instance
    {
        get
        {
            // Looked up on the Canvas object on first use and cached after that.
            if (_instance == null)
            {
                _instance = GameObject.Find("Canvas").GetComponent<SkillBallCtrl>();
            }
            return _instance;
        }
    }
    void Start()
    {
        list = BallConfig.Instance.ballInfoList;

        // With no saved skin data the list is built from config. Otherwise the save is loaded and,
        // if it was written before DataVersion, migrated.
        if (GameData.BallInfo.Equals(string.Empty))
        {
            NewDate();
        }
        else
        {
            GetBllInfo();
            if (GameData.GameVersion < DataVersion)
            {
                UpdatedVersion();
                // After migration every CurrentUse comes from config. A guide skin id of 1 or 2
                // then becomes the current skin instead of skin 0, while SelectTheme stays 0 and
                // lastThemeIndex records the guide skin.
                if (GameData.GuideId == 1)
                {
                    GameData.SelectTheme = 0;
                    GameData.lastThemeIndex = 1;
                    ballInfoList[1].CurrentUse = true;
                    ballInfoList[0].CurrentUse = false;
                }
                if (GameData.GuideId == 2)
                {
                    GameData.SelectTheme = 0;
                    GameData.lastThemeIndex = 2;
                    ballInfoList[2].CurrentUse = true;
                    ballInfoList[0].CurrentUse = false;
                }

            }
        }
        // This is written after the check, so migration runs once per version bump.
        GameData.GameVersion = DataVersion;
        //道具的相关数据
        //道具
        proplist = PropConfig.Instance.propList;

        // Props are rebuilt when none are saved or when GameVersionLoadGame equals DataVersion.
        // Trace: on the first run nothing is saved, so the props are built and 1 is stored. The
        // next run sees 1, loads the props and stores 3, and later runs see 3 and keep loading.
        if (GameData.PropInfo.Equals(string.Empty) || GameData.GameVersionLoadGame == DataVersion)
        {
            NewPropDate();
            GameData.GameVersionLoadGame = 1;
        }
        else
        {
            GetPropInfo();
            GameData.GameVersionLoadGame = DataVersion + 1;
        }

        // Both scans need the lists loaded above. They expire stale entries and start timers for
        // the live ones.
        SkillBallIsTerm();
        CheckPropIsTerm();
        //数字，用来统计玩了多少次
        if (GameData.GameNumber == 0)
        {
            GameData.GameNumber++;
        }
        // Each listener added here is removed in OnDestroy with the same key and handler.
        EventCenter.AddListener(EventEnum.GUIDER_SHOP_ITEM.ToString(), BuyProp);
        EventCenter.AddListener(EventEnum.GUIDER_SHOP_BALL.ToString(), BuySkill);

        EventCenter.AddListener(EventEnum.BUY_ITEM.ToString(), BuyItem);
        EventCenter.AddListener(EventEnum.BUY_ITEM_SUCCESS.ToString(), BuyItemSuccess);
        EventCenter.AddListener(EventEnum.TRIAL_ITEM.ToString(), TrialItem);
        EventCenter.AddListener(EventEnum.TRIAL_ITEM_SUCCESS.ToString(), TrialItemSuccess);

        EventCenter.AddListener(EventEnum.CLOSE_SHOP.ToString(), CloseShop);

    }
    void BuyProp(object obj)
    {
        ParameterType type = (ParameterType)obj;
        // Try and buy are logged separately, each only while GameNumber is below 3 or equal to 3.
        // From 4 on nothing is logged, though the BuyProp flag is still set.
        if (type.ST == SpendType.Try)
        {
            if (GameData.GameNumber < 3)
            {
                Analysis.LogTryItemBeforePromoteEvent();
            }
            else if (GameData.GameNumber == 3)
            {
                Analysis.LogTryItemWhilePromoteEvent();
            }
        }
        else
        {
            if (GameData.GameNumber < 3)
            {
                Analysis.LogBuyItemBeforePromoteEvent();
            }
            else if (GameData.GameNumber == 3)
            {
                Analysis.LogBuyItemWhilePromoteEvent();
            }
        }
        GameData.BuyProp = 1;
    }
    void BuySkill(object obj)
    {
        GameData.BuySkill = 1;
    }
    void BuyItem(object obj)
    {
        PropData propData = (PropData)obj;
        // Logs only while GoToShop is 1. CloseShop sets it to 2, which silences this handler and
        // the three below; prop Id 0 has its own event.
        if (GameData.GoToShop == 1)
        {
            if (propData.Id == 0)
            {
                Analysis.LogBuyBombPromoteEvent();
            }
            else
            {
                Analysis.LogBuyOtherItemPromoteEvent();
            }

        }
    }
    void BuyItemSuccess(object obj)
    {
        PropData propData = (PropData)obj;
        if (GameData.GoToShop == 1)
        {
            if (propData.Id == 0)
            {
                Analysis.LogBuyBombPromoteSucesssEvent();
            }
            else
            {
                Analysis.LogBuyOtherItemPromoteSucesssEvent();
            }
        }
    }
    void TrialItem(object obj)
    {
        PropData propData = (PropData)obj;
        if (GameData.GoToShop == 1)
        {
            if (propData.Id == 0)
            {
                Analysis.LogTrialBombPromoteEvent();
            }
            else
            {
                Analysis.LogTrialOtherItemPromoteEvent();
            }
        }
    }
    void TrialItemSuccess(object obj)
    {
        PropData propData = (PropData)obj;
        if (GameData.GoToShop == 1)
        {
            if (propData.Id == 0)
            {
                Analysis.LogTrialBombPromoteSucesssEvent();
            }
            else
            {
                Analysis.LogTrialOtherItemPromoteSucesssEvent();
            }
        }
    }



    void CloseShop(object obj)
    {
        GameData.GoToShop = 2;
    }
    void OnDestroy()
    {
        EventCenter.RemoveListener(EventEnum.GUIDER_SHOP_ITEM.ToString(), BuyProp);
        EventCenter.RemoveListener(EventEnum.GUIDER_SHOP_BALL.ToString(), BuySkill);
        EventCenter.RemoveListener(EventEnum.BUY_ITEM.ToString(), BuyItem);
        EventCenter.RemoveListener(EventEnum.BUY_ITEM_SUCCESS.ToString(), BuyItemSuccess);
        EventCenter.RemoveListener(EventEnum.TRIAL_ITEM.ToString(), TrialItem);
        EventCenter.RemoveListener(EventEnum.TRIAL_ITEM_SUCCESS.ToString(), TrialItemSuccess);
        EventCenter.RemoveListener(EventEnum.CLOSE_SHOP.ToString(), CloseShop);
    }
    #region 得到皮肤数据的写入和读取
    private void NewDate()
    {
        // Appends to ballInfoList without clearing it. Start calls this only when no save exists,
        // so the list is empty at that point. TiptEnd always starts false.
        for (int i = 0; i < list.Count; i++)
        {
            BallData info = new BallData();
            info.BallId = list[i].BallId;
            info.Guide = list[i].Guide;
            info.BallName = list[i].BallName;
            info.Skill = list[i].Skill;
            info.StartTime = list[i].StartTime;
            info.Price = list[i].Price;
            info.CanUse = list[i].CanUse;
            info.CurrentUse = list[i].CurrentUse;
            info.GuideNumber = list[i].GuideNumber;
            info.Tipt = list[i].Tipt;
            info.TiptEnd = false;
            info.Introduce = list[i].Introduce;
            info.IsBuy = list[i].IsBuy;
            Debug.Log(info.BallName);
            ballInfoList.Add(info);
        }
        GameData.BallInfo = Newtonsoft.Json.JsonConvert.SerializeObject(ballInfoList);
    }
    /// <summary>
    /// Merges a save from an older version with the current config. Index 1 keeps the player's
    /// name, CanUse and IsBuy. Index 2 also keeps Guide, StartTime, Tipt and TiptEnd, so a running
    /// timer survives. Every other index is reset to config with TiptEnd false. The save is read at
    /// indexes 1 and 2, so it needs more than two entries when the config has them.
    /// </summary>
    private void UpdatedVersion()
    {
        List<BallData> tempList = new List<BallData>();
        for (int i = 0; i < list.Count; i++)
        {
            BallData info = new BallData();
            if (i == 1)
            {
                info.BallId = list[i].BallId;
                info.Guide = list[i].Guide;
                info.BallName = ballInfoList[i].BallName;
                info.Skill = list[i].Skill;
                info.StartTime = list[i].StartTime;
                info.Price = list[i].Price;
                info.CanUse = ballInfoList[i].CanUse;
                info.CurrentUse = list[i].CurrentUse;
                info.GuideNumber = list[i].GuideNumber;
                info.Tipt = list[i].Tipt;
                info.TiptEnd = list[i].TiptEnd;
                info.Introduce = list[i].Introduce;
                info.IsBuy = ballInfoList[i].IsBuy;
            }
            else if (i == 2)
            {
                info.BallId = list[i].BallId;
                info.Guide = ballInfoList[i].Guide;
                info.BallName = ballInfoList[i].BallName;
                info.Skill = list[i].Skill;
                info.StartTime = ballInfoList[i].StartTime;
                info.Price = list[i].Price;
                info.CanUse = ballInfoList[i].CanUse;
                info.CurrentUse = list[i].CurrentUse;
                info.GuideNumber = list[i].GuideNumber;
                info.Tipt = ballInfoList[i].Tipt;
                info.TiptEnd = ballInfoList[i].TiptEnd;
                info.Introduce = list[i].Introduce;
                info.IsBuy = ballInfoList[i].IsBuy;
            }
            else
            {
                info.BallId = list[i].BallId;
                info.Guide = list[i].Guide;
                info.BallName = list[i].BallName;
                info.Skill = list[i].Skill;
                info.StartTime = list[i].StartTime;
                info.Price = list[i].Price;
                info.CanUse = list[i].CanUse;
                info.CurrentUse = list[i].CurrentUse;
                info.GuideNumber = list[i].GuideNumber;
                info.Tipt = list[i].Tipt;
                info.TiptEnd = false;
                info.Introduce = list[i].Introduce;
                info.IsBuy = list[i].IsBuy;
            }
            tempList.Add(info);
        }
        GameData.BallInfo = Newtonsoft.Json.JsonConvert.SerializeObject(tempList);
        // Reloads from the new JSON so that ballInfoList becomes the merged list rather than the
        // old one.
        GetBllInfo();
    }
    #endregion
    #region 道具数据的写入和读取

    private void NewPropDate()
    {
        for (int i = 0; i < proplist.Count; i++)
        {
            PropData info = new PropData();
            info.Id = proplist[i].Id;
            info.Guide = proplist[i].Guide;
            info.PropName = proplist[i].PropName;
            info.StartTime = proplist[i].StartTime;
            info.Price = proplist[i].Price;
            info.CanUse = proplist[i].CanUse;
            info.CurrentUse = proplist[i].CurrentUse;
            info.IsTips = proplist[i].IsTips;
            info.Introduce = proplist[i].Introduce;
            info.IsBuy = proplist[i].IsBuy;
            info.Hurt = proplist[i].Hurt;
            info.GuideNumbe = proplist[i].GuideNumbe;
            info.Chance = proplist[i].Chance;
            info.Life = proplist[i].Life;
            propInfoList.Add(info);

        }
        GameData.PropInfo = Newtonsoft.Json.JsonConvert.SerializeObject(propInfoList);
    }


    #endregion
    #region 外界可调用的代码
    /// <summary>
    /// Changes to ballInfoList persist only when this runs, as OneSelect and SkillBall.EndSkill do
    /// after their changes.
    /// </summary>
    public void SetBallInfo()
    {
        GameData.BallInfo = Newtonsoft.Json.JsonConvert.SerializeObject(ballInfoList);
    }
    private void GetBllInfo()
    {
        // Replaces the list object, so references taken to the old list no longer see later
        // changes.
        ballInfoList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BallData>>(GameData.BallInfo);
    }
    public void SetPropInfo()
    {
        GameData.PropInfo = GameData.PropInfo = Newtonsoft.Json.JsonConvert.SerializeObject(propInfoList);
    }
    private void GetPropInfo()
    {
        propInfoList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PropData>>(GameData.PropInfo);
    }
    /// <summary>
    /// Makes Id the only current skin, records it as SelectTheme and saves. Id is a list index, so
    /// OneSelect(0) selects the first skin.
    /// </summary>
    public void OneSelect(int Id)
    {
        for (int i = 0; i < ballInfoList.Count; i++)
        {
            ballInfoList[i].CurrentUse = false;
        }
        ballInfoList[Id].CurrentUse = true;
        GameData.SelectTheme = Id;
        SetBallInfo();
    }
    /// <summary>
    /// lastThemeIndex trails SelectTheme. SkillBallIsTerm and SkillBall.EndSkill treat that index
    /// as the skin in play.
    /// </summary>
    public static void ChangeLastThemeIndex()
    {
        GameData.lastThemeIndex = GameData.SelectTheme;
    }
    public static void SetOldBallId()
    {
        GameData.OldBallId = GameData.SelectTheme;
    }

    /// <summary>
    /// Runs at startup for each skill skin with a StartTime. Past BALL_TIME, the skin in play
    /// (current and equal to lastThemeIndex) only drops SelectTheme to 0 and keeps its record. Any
    /// other expired skin loses CurrentUse, loses CanUse unless bought, and gets StartTime 0. A
    /// skin still in time gets a SkillBall object named after it, unless an object with that name
    /// exists. An elapsed time of exactly BALL_TIME still counts as live.
    /// </summary>
    public void SkillBallIsTerm()
    {
        for (int i = 0; i < ballInfoList.Count; i++)
        {
            if (ballInfoList[i].Skill == true) //如果有皮肤属性
            {
                if (ballInfoList[i].StartTime != 0)
                {
                    long interval = TimeUtils.GetCurrentSecond() - ballInfoList[i].StartTime;
                    if (interval > GameConstants.BALL_TIME)
                    {
                        if (ballInfoList[i].CurrentUse == true && i == GameData.lastThemeIndex)
                        {
                            GameData.SelectTheme = 0;
                        }
                        else
                        {
                            ballInfoList[i].CurrentUse = false;
                            if (ballInfoList[i].IsBuy == false)
                            {
                                ballInfoList[i].CanUse = false; //过期之后就可以删除了
                            }
                            ballInfoList[i].StartTime = 0;
                        }

                    }
                    else
                    {
                        if (GameObject.Find(ballInfoList[i].BallName) == null)
                        {
                            GameObject obj = new GameObject();
                            obj.name = ballInfoList[i].BallName;
                            SkillBall skillBall = obj.AddComponent<SkillBall>();
                            // SkillBall indexes ballInfoList by this id, so BallId must match the
                            // entry's position.
                            skillBall.id = ballInfoList[i].BallId;
                            skillBall.startTime = ballInfoList[i].StartTime;
                            skillBallList.Add(skillBall);
                        }
                    }
                }
            }
        }
        // The coroutine starts only if some timer exists, and _StartCoroutine keeps it to one.
        if (skillBallList.Count != 0)
        {
            _StartCoroutine();
        }

    }
    /// <summary>
    /// Same scan as SkillBallIsTerm, but StartTime is cleared on both expiry branches, the shop
    /// item's select state is refreshed, and no coroutine is started here.
    /// </summary>
    public void BallIsTerm()
    {
        for (int i = 0; i < ballInfoList.Count; i++)
        {
            if (ballInfoList[i].Skill == true) //如果有皮肤属性
            {
                if (ballInfoList[i].StartTime != 0)
                {
                    long interval = TimeUtils.GetCurrentSecond() - ballInfoList[i].StartTime;
                    if (interval > GameConstants.BALL_TIME)
                    {
                        ballInfoList[i].StartTime = 0;
                        if (ballInfoList[i].CurrentUse == true && i == GameData.lastThemeIndex)
                        {
                            GameData.SelectTheme = 0;
                        }
                        else
                        {
                            ballInfoList[i].CurrentUse = false;

                            if (ballInfoList[i].IsBuy == false)
                            {
                                ballInfoList[i].CanUse = false; //过期之后就可以删除了
                            }
                            // Needs ShopView open with an item at index i.
                            View<ShopView>.Current._BallsBar.listEnhanceItems[i].GetComponent<BallEnhanceItem>().SelectState();
                        }
                    }
                    else
                    {
                        if (GameObject.Find(ballInfoList[i].BallName) == null)
                        {
                            GameObject obj = new GameObject();
                            obj.name = ballInfoList[i].BallName;
                            SkillBall skillBall = obj.AddComponent<SkillBall>();
                            skillBall.id = ballInfoList[i].BallId;
                            skillBall.startTime = ballInfoList[i].StartTime;

                            skillBallList.Add(skillBall);
                        }
                    }
                }
            }
        }
    }
    public void _StartCoroutine()
    {
        // Within this class _coroutine is only ever set, so the loop is started at most once per
        // controller.
        if (_coroutine == null)
        {
            _coroutine = StartCoroutine(CountDown());
        }
    }
    /// <summary>
    /// True once time is at least BALL_TIME.
    /// </summary>
    public bool IsTerm(long time)
    {
        if (time < GameConstants.BALL_TIME)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Used when a skin's time ran out during play. Only an unbought skin loses CanUse. If the skin
    /// was current, every CurrentUse flag is cleared before NewOrOldId decides the fallback.
    /// </summary>
    public void BeOverdue(BallData info)
    {
        Debug.Log(info.BallName);

        if (info.IsBuy == false)
        {
            //免费的皮肤时间到了也可以删除了
            info.CanUse = false; //过期之后就可以删除了
        }
        if (info.CurrentUse == true)
        {
            for (int i = 0; i < ballInfoList.Count; i++)
            {
                ballInfoList[i].CurrentUse = false;
            }
            this.NewOrOldId(info);

        }
    }
    /// <summary>
    /// Ticks forever once started. Every second it invokes onCountDown once per entry in
    /// skillBallList, and each invocation reaches every subscribed SkillBall. With the list empty
    /// nothing is invoked.
    /// </summary>
    public IEnumerator CountDown()
    {
        while (true)
        {
            yield return _second;
            for (int i = 0; i < skillBallList.Count; i++)
            {
                onCountDown();
            }
        }
    }
    /// <summary>
    /// Only a skin that is not bought falls back to 0. The new selection, 0, is then saved as
    /// OldBallId, as the shop's choose saves the ball it selects.
    /// </summary>
    public void NewOrOldId(BallData info)
    {
        if (info.IsBuy == false)
        {
            OneSelect(0);
            SetOldBallId();
        }
    }
    #endregion
    #region 道具的相关代码
    public void PropOneSelect(int Id)
    {
    }
    /// <summary>
    /// Mirrors SkillBallIsTerm for props, with PROP_TIME as the limit. Expired props get StartTime
    /// 0 and, unless bought, CanUse false. Live ones get a SkillProp object named after them unless
    /// one already exists. Nothing here saves the changes; SetPropInfo does that.
    /// </summary>
    public void CheckPropIsTerm()
    {
        for (int i = 0; i < propInfoList.Count; i++)
        {
            if (propInfoList[i].StartTime != 0)
            {
                long interval = TimeUtils.GetCurrentSecond() - propInfoList[i].StartTime;
                if (interval > GameConstants.PROP_TIME)
                {
                    propInfoList[i].StartTime = 0;
                    if (propInfoList[i].IsBuy == false)
                    {
                        //免费的道具时间到了也可以删除了
                        propInfoList[i].CanUse = false; //过期之后就可以删除了
                    }
                }
                else
                {
                    if (GameObject.Find(propInfoList[i].PropName) == null)
                    {
                        GameObject obj = new GameObject();
                        obj.name = propInfoList[i].PropName;
                        SkillProp skillProp = obj.AddComponent<SkillProp>();
                        skillProp.id = propInfoList[i].Id;
                        skillProp.startTime = propInfoList[i].StartTime;
                        Proptimerlist.Add(skillProp);
                    }
                }
            }
        }
        if (Proptimerlist.Count != 0)
        {
            _PropStartCoroutine();
        }
    }
    /// <summary>
    /// Started at most once, as with _StartCoroutine.
    /// </summary>
    public void _PropStartCoroutine()
    {
        if (_Propcoroutine == null)
        {
            _Propcoroutine = StartCoroutine(PropCountDown());
        }
    }
    public bool PropIsTerm(long time)
    {
        if (time < GameConstants.BALL_TIME)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Unlike BeOverdue, this touches no selection state.
    /// </summary>
    public void PropBeOverdue(PropData info)
    {
        if (info.IsBuy == false)
        {
            //免费的道具时间到了也可以删除了
            info.CanUse = false; //过期之后就可以删除了
        }
    }
    /// <summary>
    /// Same loop as CountDown, driving the SkillProp timers through propOnCountDown.
    /// </summary>
    public IEnumerator PropCountDown()
    {
        while (true)
        {
            yield return _second;
            for (int i = 0; i < Proptimerlist.Count; i++)
            {
                propOnCountDown();
            }
        }
    }
    public void NewOrOldId(PropData info)
    {
    }
    #endregion
}
