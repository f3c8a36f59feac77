/*
 * Static hub for the active ball theme. GameControl2.Instance.ballThemeIndex picks both the skill
 * object in InitSkill and the ball component added to each new ball in Create, using the same
 * theme-to-type table. RegisterEvent subscribes ChangeSkin to the BallSkinWillEnd event, and
 * Destroy tears down the skill and unsubscribes. ChangeSkin and CheckExpired switch the theme
 * mid-game by rebuilding every ball and the skill.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BallManager
{
    //管理球的材质
    public static Material ballMat;
    //实例化技能
    public static ISkill currentSkill;
    private static List<System.Type> ballTypeList;
    //换球
    private static Action<object> onChangeSkin;
    private static Action<object> onSkinEnd;

    /// <summary>
    /// 注册事件
    /// </summary>
    public static void RegisterEvent()
    {
        EventCenter.AddListener("BallSkinWillEnd", ChangeSkin);
    }

    /// <summary>
    /// 技能是否完成
    /// </summary>
    public static bool IsSkillComplete()
    {
        // With no skill set there is nothing pending, so the skill counts as complete.
        if (currentSkill != null) return currentSkill.EffectComplete();
        return true;
    }

    /// <summary>
    /// 初始化技能
    /// </summary>
    public static void InitSkill()
    {
        // Themes 1 to 8 get their own skill, and 0 or any other value falls back to NormalSkill.
        // Keep this table in step with Create, because each ball type casts currentSkill to its
        // matching skill class.
        switch (GameControl2.Instance.ballThemeIndex)
        {
            case 1: //回弹球
                currentSkill = new BounceSkill();
                break;
            case 2: //激光球
                currentSkill = new LaserSkill();
                break;
            case 3: //地狱球
                currentSkill = new LightingSkill();
                break;
            case 4: //火龙球
                currentSkill = new DragonSkill();
                break;
            case 5: //彩虹球
                currentSkill = new RainbowSkill();
                break;
            case 6: //忍者球
                currentSkill = new NinjaSkill();
                break;
            case 7: //幸运球
                currentSkill = new LuckSkill();
                break;
            case 8: //流星球
                currentSkill = new MeteorSkill();
                break;
            default: //普通球
                currentSkill = new NormalSkill();
                break;
        }
        if (currentSkill != null)
        {
            currentSkill.Init();
        }
    }

    /// <summary>
    /// 球皮肤结束
    /// </summary>
    public static void Destroy()
    {
        if (currentSkill != null)
        {
            currentSkill.Destroy();
        }
        currentSkill = null;
        EventCenter.RemoveListener("BallSkinWillEnd", ChangeSkin);

    }
        
    /// <summary>
    /// 换球
    /// </summary>
    private static void ChangeSkin(object skinIndex)
    {
        // The argument is ignored. The new theme comes from GameData.lastThemeIndex after
        // ChangeLastThemeIndex runs, and it must be set before AddBall because Create and each new
        // ball's Awake read ballThemeIndex.
        SkillBallCtrl.ChangeLastThemeIndex();
        GameControl2.Instance.ballThemeIndex = GameData.lastThemeIndex;
        if (currentSkill != null)
            currentSkill.Destroy();
        currentSkill = null;

        // The count is taken before clearing so the same number of balls is rebuilt: for example,
        // 12 old balls become 12 balls of the new type at shotPosition.
        int prevCount = GameControl2.Instance.balls.Count;
        foreach (var ball in GameControl2.Instance.balls)
        {
            // Object.Destroy takes effect at the end of the frame, so the old ball objects still
            // exist until then.
            UnityEngine.Object.Destroy(ball.gameObject);
        }
        GameControl2.Instance.balls.Clear();
        GameControl2.Instance.readyBalls.Clear();
        for (int i = 0; i < prevCount; i++)
        {
            GameControl2.Instance.AddBall(GameControl2.Instance.shotPosition);
        }
        // The new skill is created last, after the rebuilt balls exist.
        BallManager.InitSkill();
    }

        
    /// <summary>
    /// 创建正在使用的球
    /// </summary>
    public static BaseBall Create()
    {
        // Same theme mapping as InitSkill. The chosen type is added as a component to a fresh
        // Ball2 prefab.
        switch (GameControl2.Instance.ballThemeIndex)
        {
            case 1: //回弹球
                return BaseBall.Create<BounceBall>();
            case 2: //激光球
                return BaseBall.Create<LaserBall>();
            case 3: //地狱球
                return BaseBall.Create<LightingBall>();
            case 4: //火龙球
                return BaseBall.Create<DragonBall>();
            case 5: //彩虹球
                return BaseBall.Create<RainbowBall>();
            case 6: //忍者球
                return BaseBall.Create<NinjaBall>();
            case 7: //幸运球
                return BaseBall.Create<LuckBall>();
            case 8: //流星球
                return BaseBall.Create<MeteorBall>();
            default: //普通球
                return BaseBall.Create<NormalBall>();
        }
    }
    public static void SetBallRotationDuration(float speed)
    {
        // The material is loaded once and cached. Setting _Duration on this asset affects every
        // object that uses the material.
        if (ballMat == null)
        {
            ballMat = UnityEngine.Resources.Load<Material>("Material/Ball");
        }
        ballMat.SetFloat("_Duration", speed);
    }

    public static string CheckExpired()
    {
        // This runs only for test users whose in-game theme no longer matches the selected one.
        // The old ball's localized name is read before ChangeSkin reassigns the theme, the
        // SkillBallCtrl entry for the current theme goes to BeOverdue, and the balls are rebuilt.
        // The method returns that name, or null when nothing changed.
        if (GameData.IsTestUser && GameControl2.Instance.ballThemeIndex != GameData.SelectTheme)
        {
            string preName = BallConfig.Instance.ballInfoList[GameData.lastThemeIndex].LocalBallName;
            SkillBallCtrl.Instance.BeOverdue(SkillBallCtrl.Instance.ballInfoList[GameControl2.Instance.ballThemeIndex]);
            ChangeSkin(GameData.SelectTheme);
            return preName;
        }
        return null;
    }
}
