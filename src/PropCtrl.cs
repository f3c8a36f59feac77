/*
 * Static bookkeeping for the player's chosen items and for the items on the board. AddProp keeps
 * up to three buttons, and SetPropId turns them into config ids. SpawnChance and IsAddProp use
 * those ids to decide whether an item appears, with a miss counter kept in PlayerPrefs, and
 * LuckBallToProp picks which item it is. Luck applies a picked type to the weakest block in the
 * current row. PropEnd and ClearPropList wind the shared lists down, and idList is emptied only by
 * ClearPropList.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PropCtrl
{
    /// <summary>
    /// Prop adds to this list when a poison item fires.
    /// </summary>
    public static List<PoisonEffect> poisonEffectList = new List<PoisonEffect>();

    public static GameObject BubbleOctopus = null;

    #region 地刺
    /// <summary>
    /// Items that registered themselves, such as the bubble launcher on contact. PropEnd destroys
    /// all of them.
    /// </summary>
    public static List<Prop> propList = new List<Prop>();
    public static PropEffectBase peb;
    #endregion

    #region 道具特效
    /// <summary>
    /// Running item effects. While any remain, IsCanDown returns false.
    /// </summary>
    public static List<PropEffectBase> effectList = new List<PropEffectBase>();
    #endregion

    #region 道具列表—主要是为了限制道具数量
    public static List<PropButton> btnList = new List<PropButton>();
    #endregion


    #region 设置道具

    /// <summary>
    /// Config ids of the chosen items, in button order. They are used directly as indexes into
    /// PropConfig.propList.
    /// </summary>
    public static List<int> idList = new List<int>();

    public static void SetPropId()
    {
        // Appends without clearing. Id 4 maps to the saucer (Id + 1 = UFO), which is placed on the
        // board at once instead of being rolled later.
        foreach (PropButton pb in btnList)
        {
            idList.Add(pb.Id);
            if (pb.Id == 4)
            {
                GameControl2.Instance.AddProp(0,Prop.PropType.UFO, false);
            }
        }
    }
    #endregion


    #region 结束游戏清除道具
    public static void PropEnd()
    {
        foreach (PropEffectBase peb in effectList)
        {
            peb.EndEffect();
        }
        if (propList.Count != 0)
        {
            // Prop.Destroy is deferred by Unity, and Prop.OnDestroy edits GameControl2's list, not
            // this one, so this list doesn't change during the loop.
            foreach (Prop p in propList)
            {
                p.Destroy();
            }
            propList.Clear();
        }
    }

    public static bool IsCanDown()
    {
        if (effectList.Count != 0)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 寻找道具
    /// <summary>
    /// 将幸运球类型转换为对应刺激类型
    /// </summary>
    private static Prop.PropType LuckBallToProp()
    {
        // Config Id + 1 gives the PropType, so Ids 0, 1, 2, 3 and 5 map to Bomb, Phantom, Poison,
        // BubbleOctopus and Snooker. Id 4 (the saucer) is never returned as a roll result. pt
        // stays Ball if no branch matches.
        float cs = 0;
        float tempCS = 0;
        Prop.PropType pt = Prop.PropType.Ball;
        List<PropInfo> list = PropConfig.Instance.propList;
        // With no items chosen, a weighted roll runs over the first six config entries and skips
        // Id 4. The cascade reads entries 0-3 and 5, so it assumes entry 4 is the Id 4 one.
        // Example: chances 10, 20, 30, 20, -, 20 sum to 100, and a roll of 35 is past 30 but under
        // 60, giving Poison.
        if (idList.Count == 0)
        {
            for (int i = 0; i < 6; i++)
            {
                if (list[i].Id != 4)
                {
                    cs += list[i].Chance;
                }
            }
            tempCS = Random.Range(0, cs);
            if (tempCS < list[0].Chance)
            {
                pt = Prop.PropType.Bomb;
            }
            else if (tempCS < list[0].Chance + list[1].Chance)
            {
                pt = Prop.PropType.Phantom;
            }
            else if (tempCS < list[0].Chance + list[1].Chance + list[2].Chance)
            {
                pt = Prop.PropType.Poison;
            }
            else if (tempCS < list[0].Chance + list[1].Chance + list[2].Chance + list[3].Chance)
            {
                pt = Prop.PropType.BubbleOctopus;
            }
            else if (tempCS < list[0].Chance + list[1].Chance + list[2].Chance + list[3].Chance + list[5].Chance)
            {
                pt = Prop.PropType.Snooker;
            }
        }
        else if (idList.Count == 1)
        {
            // With one item chosen, that item is always picked. If it is the saucer, the open roll
            // above is repeated instead.
            if (list[idList[0]].Id != 4)
            {
                pt = (Prop.PropType)list[idList[0]].Id + 1;
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    if (list[i].Id != 4)
                    {
                        cs += list[i].Chance;
                    }
                }
                tempCS = Random.Range(0, cs);
                if (tempCS < list[0].Chance)
                {
                    pt = Prop.PropType.Bomb;
                }
                else if (tempCS < list[0].Chance + list[1].Chance)
                {
                    pt = Prop.PropType.Phantom;
                }
                else if (tempCS < list[0].Chance + list[1].Chance + list[2].Chance)
                {
                    pt = Prop.PropType.Poison;
                }
                else if (tempCS < list[0].Chance + list[1].Chance + list[2].Chance + list[3].Chance)
                {
                    pt = Prop.PropType.BubbleOctopus;
                }
                else if (tempCS < list[0].Chance + list[1].Chance + list[2].Chance + list[3].Chance + list[5].Chance)
                {
                    pt = Prop.PropType.Snooker;
                }
            }
        }
        else if (idList.Count == 2)
        {
            // With two items, the roll is weighted by their chances, and if the winner is the
            // saucer the other item is used. Example: with chances 10 and 30, a roll of 12 is past
            // 10 and picks the second.
            foreach (int i in idList)
            {
                cs += list[i].Chance;
            }
            tempCS = Random.Range(0, cs);
            if (tempCS < list[idList[0]].Chance)
            {
                if (list[idList[0]].Id != 4)
                {
                    pt = (Prop.PropType)list[idList[0]].Id + 1;
                }
                else
                {
                    pt = (Prop.PropType)list[idList[1]].Id + 1;
                }
            }
            else
            {
                if (list[idList[1]].Id != 4)
                {
                    pt = (Prop.PropType)list[idList[1]].Id + 1;
                }
                else
                {
                    pt = (Prop.PropType)list[idList[0]].Id + 1;
                }
            }
        }
        else if (idList.Count == 3)
        {
            // With three items, a weighted roll picks one. If it lands on the saucer, a second
            // roll weighted by the other two decides.
            foreach (int i in idList)
            {
                cs += list[i].Chance;
            }
            tempCS = Random.Range(0, cs);
            if (tempCS < list[idList[0]].Chance)
            {
                if (list[idList[0]].Id != 4)
                {
                    pt = (Prop.PropType)list[idList[0]].Id + 1;
                }
                else
                {
                    cs = list[idList[1]].Chance + list[idList[2]].Chance;
                    tempCS = Random.Range(0, cs);
                    if (tempCS < list[idList[1]].Chance)
                    {
                        pt = (Prop.PropType)list[idList[1]].Id + 1;
                    }
                    else
                    {
                        pt = (Prop.PropType)list[idList[2]].Id + 1;
                    }
                }
            }
            else if (tempCS < list[idList[0]].Chance + list[idList[1]].Chance)
            {
                if (list[idList[1]].Id != 4)
                {
                    pt = (Prop.PropType)list[idList[1]].Id + 1;
                }
                else
                {
                    cs = list[idList[0]].Chance + list[idList[2]].Chance;
                    tempCS = Random.Range(0, cs);
                    if (tempCS < list[idList[0]].Chance)
                    {
                        pt = (Prop.PropType)list[idList[0]].Id + 1;
                    }
                    else
                    {
                        pt = (Prop.PropType)list[idList[2]].Id + 1;
                    }
                }
            }
            else
            {
                if (list[idList[2]].Id != 4)
                {
                    pt = (Prop.PropType)list[idList[2]].Id + 1;
                }
                else
                {
                    cs = list[idList[0]].Chance + list[idList[1]].Chance;
                    tempCS = Random.Range(0, cs);
                    if (tempCS < list[idList[0]].Chance)
                    {
                        pt = (Prop.PropType)list[idList[0]].Id + 1;
                    }
                    else
                    {
                        pt = (Prop.PropType)list[idList[1]].Id + 1;
                    }
                }
            }
        }
        return pt;
    }

    #endregion

    #region 道具幸运球使用
    /// <summary>
    /// 道具幸运球使用
    /// </summary>
    public static void Luck()
    {
        if (LuckSkill.CanCastOrNot())
        {
            Prop.PropType pt = LuckBallToProp();
            Box2 box = null;
            // Picks the block in row passRow with the lowest hp. On a tie the first block found
            // stays, because the test is strict.
            foreach (Box2 box2 in GameControl2.Instance.boxes)
            {
                if (box2.Y == GameControl2.Instance.passRow)
                {
                    if (box == null)
                    {
                        box = box2;
                    }
                    else
                    {
                        if (box2.hp < box.hp)
                        {
                            box = box2;
                        }
                    }
                }
            }

            // The luck effect sits on the chosen block and receives the block and the rolled type.
            GameObject luckEffect = PrefabManager.New("Effect/LuckEffect");
            luckEffect.transform.SetParent(box.transform.parent);
            luckEffect.transform.localPosition = box.transform.localPosition;
            luckEffect.transform.localScale = Vector3.one;
            LuckEffect.Instance.Luck(box, pt);
        }
    }
    #endregion

    #region 增加道具按钮
    public static void AddProp(PropButton pb)
    {
        // At most three buttons are kept: a fourth closes and drops the oldest (index 0) before
        // the new one is appended.
        if (btnList.Count < 3)
        {
            btnList.Add(pb);
        }
        else
        {
            btnList[0].Close();
            btnList.RemoveAt(0);
            btnList.Add(pb);
        }
    }
    #endregion

    #region 按钮一次
    public static void Reduce(PropButton pb)
    {
        // List.Remove does nothing for a button that isn't in the list.
        btnList.Remove(pb);
    }
    #endregion

    #region 清除数据
    public static void ClearPropList()
    {
        // Setting PropIsShow to 0 stops IsShow from returning false at its first check.
        GameData.PropIsShow = 0;
        btnList.Clear();
        idList.Clear();
        propList.Clear();
        
    }
    #endregion

    #region 计算道具生成概率
    /// <summary>
    /// Spawn chance in percent, scaled so that fewer chosen items each weigh more. Example: one
    /// item with Chance 10 gives 30; two with 10 and 20 give 45; none gives 0.
    /// </summary>
    private static float SpawnChance()
    {
        float chance = 0;
        switch (idList.Count)
        {
            case 1://只有一个
                chance += PropConfig.Instance.propList[idList[0]].Chance * 3;
                break;
            case 2://只有两个
                chance += PropConfig.Instance.propList[idList[0]].Chance * 1.5f + PropConfig.Instance.propList[idList[1]].Chance * 1.5f;
                break;
            case 3://有三个
                for (int i = 0; i < idList.Count; i++)
                {
                    chance += PropConfig.Instance.propList[idList[i]].Chance;
                }
                break;
        }
        return chance;
    }

    /// <summary>
    /// The miss counter lives in PlayerPrefs, so it survives restarts. A missing key reads as 0.
    /// </summary>
    public static int PropNumMiss
    {
        get { return PlayerPrefs.GetInt("propNum"); }
        set { PlayerPrefs.SetInt("propNum", value); }
    }

    /// <summary>
    /// 计算道具生成概率
    /// </summary>
    public static bool IsAddProp()
    {
        // Random.Range with ints excludes 100, so rolls run from 0 to 99 and a SpawnChance of 30
        // succeeds 30% of the time.
        int roll = Random.Range(0, 100);
        if (roll < SpawnChance())
        {
            PropNumMiss = 0;
            return true;
        }
        else
        {
            // With nothing chosen the chance is 0, so misses aren't counted and no item is ever
            // forced.
            if (SpawnChance() != 0)
            {
                PropNumMiss++;
                // Pity counter: after N misses an item is forced. Example: SpawnChance 30 gives N 6. When N
                // is 0 the first miss already forces one.
                if (PropNumMiss >= N())
                {
                    PropNumMiss = 0;
                    return true;
                }
            }
        }
        return false;
    }

    private static int N()
    {
        // Truncates to int. Example: SpawnChance 25 gives 5.
        return (int)(SpawnChance() / 10 * 2);
    }
    #endregion

    #region 道具生成
    /// <summary>
    /// 生成道具
    /// </summary>
    public static Prop.PropType PropType()
    {
        return LuckBallToProp();
    }
    #endregion

    #region 道具类型判断
    /// <summary>
    /// 判断是否显示道具
    /// </summary>
    public static bool IsShow()
    {
        // Returns false once items are marked shown (PropIsShow 1). Otherwise it returns true at
        // the first entry that is either usable or in its guide game (GameNumber one before
        // GuideNumbe, with nothing bought yet).
        if (GameData.PropIsShow == 1)
        {
            return false;
        }
        for (int i = 0; i < SkillBallCtrl.Instance.propInfoList.Count; i++)
        {
            if (SkillBallCtrl.Instance.propInfoList[i].Guide == true && GameData.GameNumber == SkillBallCtrl.Instance.propInfoList[i].GuideNumbe - 1 && GameData.BuyProp == 0)
            {
                return true;
            }
            else
            {
                if (SkillBallCtrl.Instance.propInfoList[i].CanUse == true)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
}

//游戏道具点击类型
public class ParameterType
{
    public SpendType ST;
    public int Id;
}
