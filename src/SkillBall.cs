/*
 * Counts down one timed skin and retires it when its time runs out. Each instance subscribes to
 * SkillBallCtrl's static countdown and end delegates in Start. Every countdown tick recomputes the
 * remaining seconds from the skin's saved StartTime and pushes the formatted time to the open
 * shop's matching ball. At zero it raises onEndSkill, which every subscribed instance receives,
 * but only the one with the same id handles it: that one unsubscribes, leaves skillBallList,
 * destroys itself and saves the skin list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
public class SkillBall : MonoBehaviour
{
    public int id;
    public long _time;
    public long interval;
    public long startTime;
    public string text = string.Empty;
    void Start()
    {
        SkillBallCtrl.onStatrSkill += new SkillBallCtrl.OnStatrSkill(StatrSkill);
        SkillBallCtrl.onEndSkill += new SkillBallCtrl.OnEndSkill(EndSkill);
        SkillBallCtrl.onCountDown += new SkillBallCtrl.OnCountDown(CountDown);
    }
    public void CountDown()
    {
        // id is used as an index into ballInfoList, so it must equal the skin's position in that
        // list.
        interval = TimeUtils.GetCurrentSecond() - SkillBallCtrl.Instance.ballInfoList[id].StartTime;
        _time = GameConstants.BALL_TIME - interval;
        string timeData = string.Empty;
        if (GameData.IsTestUser)
        {
            // For _time 3725, test users see 02:05 (minutes and seconds) and other users see
            // 01:02:05.
            timeData = String.Format(String.Format("{0:D2}", _time / 60 % 60) + ":" + String.Format("{0:D2}", _time % 60));
        }
        else
        {
            timeData = String.Format(String.Format("{0:D2}", _time / 60 / 60 % 60) + ":" + String.Format("{0:D2}", _time / 60 % 60) + ":" + String.Format("{0:D2}", _time % 60));
        }

        if (_time >= 0 && GameObject.Find("ShopView(Clone)") != null)
        {
            if (SkillBallCtrl.Instance.ballInfoList[id].CanUse == true)
            {
                if (View<ShopView>.Current.JudgeIsCenter(this.gameObject.name) == true)
                {
                    View<ShopView>.Current.shopBalls[id].OnCountDown(timeData);
                }
                if (_time == 0)
                {
                    if (View<ShopView>.Current.JudgeIsCenter(this.gameObject.name) == true)
                    {
                        View<ShopView>.Current.shopBalls[id].OnCountDown(string.Empty);
                    }
                }
            }

        }
        if (_time == 0)
        {
            SkillBallCtrl.onEndSkill(id);
        }
    }
    void StatrSkill(int id)
    {
    }
    public void EndSkill(int id)
    {
        if (id == this.id)
        {
            // The skin last in play is not marked unusable here. The entry changed is in
            // BallConfig's list, not in SkillBallCtrl.ballInfoList, which SetBallInfo saves below.
            if (id != GameData.lastThemeIndex)
            {
                BallConfig.Instance.ballInfoList[id].CanUse = false;
            }
            Debug.Log("---------------------------------过期");
            GameData.SelectTheme = 0;
            SkillBallCtrl.onStatrSkill -= new SkillBallCtrl.OnStatrSkill(StatrSkill);
            SkillBallCtrl.onEndSkill -= new SkillBallCtrl.OnEndSkill(EndSkill);
            SkillBallCtrl.onCountDown -= new SkillBallCtrl.OnCountDown(CountDown);
            SkillBallCtrl.Instance.skillBallList.Remove(this.gameObject.GetComponent<SkillBall>());
            Destroy(this.gameObject);

            SkillBallCtrl.Instance.SetBallInfo();
        }

    }
}
