/*
 * Prop records. PropData holds the stats and shop state of one prop, and PropInfo adds its sprite
 * plus properties that translate PropName and Introduce through the I2 localization manager on
 * every read.
 */
using I2.Loc;
using UnityEngine;

public class PropData
{
    //INDEX
    public int Id;
    //I2名称
    public string PropName;
    //伤害
    public int Hurt;
    //概率
    public float Chance;
    //道具介绍
    public string Introduce;
    //是否已经解锁
    public bool CanUse;
    //开始时间
    public long StartTime;
    //是否购买
    public bool IsBuy;
    //是否当前使用
    public bool CurrentUse;
    //是否引导
    public bool Guide;
    //引导次数
    public int GuideNumbe;
    //是否提示
    public bool IsTips;

    /// <summary>
    /// Price is a whole number here, unlike the float price in BallData.
    /// </summary>
    public int Price;
    //持续时间
    public float Life;

   
}

[System.Serializable]
public class PropInfo : PropData
{
    //道具图片
    public Sprite PropImage;


    public string LocalPropName
    {
        get
        {
            return LocalizationManager.GetTranslation(PropName);
        }
    }
    //道具介绍
    public string LocalPropIntroduce
    {
        get
        {
            return LocalizationManager.GetTranslation(Introduce);
        }
    }
}
