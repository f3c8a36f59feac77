/*
 * Serializable ball records. BallData carries the shop and trial state of one ball, BallInfo adds
 * its sprites and localized text, and BallInfoList wraps a list of them. The localized properties
 * look up BallName and Introduce as translation terms on every read.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class BallInfoList
{
    public List<BallInfo> BIList;
}

//道具数据类 默认数据
[Serializable]
public class BallData
{
    //Id
    public int BallId;

    /// <summary>
    /// ShopBall's Guide sets this to true when it starts the guide hand animation.
    /// </summary>
    public bool Guide;

    //解锁名
    public string BallName;

    //是否技能球
    public bool Skill;

    //开始时间
    public long StartTime;

    //价格
    public float Price;

    //是否可以使用
    public bool CanUse;

    //是否当前使用
    public bool CurrentUse;

    //引导次数
    public int GuideNumber;

    //记录提示
    public bool Tipt;

    //记录结束
    public bool TiptEnd;

    //球介绍
    public string Introduce;

    //是否购买
    public bool IsBuy;
}
//道具信息类
[Serializable]
public class BallInfo : BallData
{
    //图片
    public Sprite BallImage;
    /// <summary>
    /// Alternate sprites that BounceBall swaps in for its bounce and pre-shot states.
    /// </summary>
    public Sprite SkillImage;
    public Sprite SkillImage2;

    //翻译后的道具名称
    public string LocalBallName
    {
        get
        {
            return LocalizationManager.GetTranslation(BallName);
        }
    }
    public string LocalBallIntroduce
    {
        get
        {
            return LocalizationManager.GetTranslation(Introduce);
        }
    }
}
