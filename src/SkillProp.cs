/*
 * Drives one prop's countdown from SkillBallCtrl's static events. Start subscribes, and each
 * CountDown recomputes the remaining seconds and shows them on the centered shop item. At zero it
 * raises the end event, so the instance with the matching id unsubscribes and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;


public class SkillProp : MonoBehaviour
{
    public long startTime;
    public int id;
    public long _time;
    public long interval;
    void Start()
    {
        SkillBallCtrl.propOnStatrSkill += StatrSkill;
        SkillBallCtrl.propOnEndSkill += EndSkill;
        SkillBallCtrl.propOnCountDown += CountDown;
    }

    public void CountDown()
    {
        // Remaining time is PROP_TIME minus the seconds elapsed since StartTime, so it is
        // recomputed from the clock on each call rather than decremented.
        interval = TimeUtils.GetCurrentSecond() - SkillBallCtrl.Instance.propInfoList[id].StartTime;
        _time = GameConstants.PROP_TIME - interval;
        string str = string.Empty;
        if (GameData.IsTestUser)
        {
            str = string.Format("{0:D2}", (_time / 60) % 60) + ':' + string.Format("{0:D2}", (_time % 60));
        }
        else
        {
            // For 3725 seconds this gives "01:02:05". Test users get only minutes and seconds,
            // "02:05".
            str = string.Format("{0:D2}", (_time / 3600) % 60) + ':' + string.Format("{0:D2}", (_time / 60) % 60) + ':' + string.Format("{0:D2}", (_time % 60));
        }
        if (_time >= 0 && GameObject.Find("ShopView(Clone)") != null && SkillBallCtrl.Instance.propInfoList[id].CanUse)
        {
            if (View<ShopView>.Current.JudgeIsCenter(gameObject.name))
            {
                View<ShopView>.Current.shopProps[id].OnCountDown(str);
            }
            if (_time == 0 && View<ShopView>.Current.JudgeIsCenter(gameObject.name))
            {
                View<ShopView>.Current.shopProps[id].OnCountDown(string.Empty);
            }
        }
        // The end event is raised only on the call where _time is exactly 0.
        if (_time == 0)
        {
            SkillBallCtrl.propOnEndSkill(id);
        }
    }

    // 开始技能
    void StatrSkill(int id)
    {
    }

    // 技能结束
    public void EndSkill(int id)
    {
        if (id == this.id)
        {
            // Unsubscribing before Destroy stops the static events from calling into this
            // destroyed component. SetPropInfo runs after the removal from Proptimerlist.
            SkillBallCtrl.propOnStatrSkill -= StatrSkill;
            SkillBallCtrl.propOnEndSkill -= EndSkill;
            SkillBallCtrl.propOnCountDown -= CountDown;
            SkillBallCtrl.Instance.Proptimerlist.Remove(GetComponent<SkillProp>());
            Destroy(gameObject);
            SkillBallCtrl.Instance.SetPropInfo();
        }
    }
}
