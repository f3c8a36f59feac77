using UnityEngine;

/// <summary>
/// Each round every ball becomes a dragon by the dragon chance (dragonBallCount, plus
/// dragonAddChance every dragonChangeEachRound rounds, up to dragonMaxChance); a dragon casts on
/// its dragonBlockCount-th box in a flight (see DragonBall).
/// </summary>
public class DragonSkill : ISkill
{
    float dragonChance = 0;

    public void Init()
    {
        RoundChange(null);
        // Balls added after Init are rolled the same way; Destroy removes both listeners.
        EventCenter.AddListener("AddBall", AddBall);
        EventCenter.AddListener("PASS_CHANGE", RoundChange);
    }

    public void Reset()
    {
    }

    public bool EffectComplete()
    {
        return true;
    }

    public void Destroy()
    {
        EventCenter.RemoveListener("AddBall", AddBall);
        EventCenter.RemoveListener("PASS_CHANGE", RoundChange);
    }

    void RoundChange(object obj)
    {
        dragonChance = Mathf.Min(SkillChance.Instance.dragonBallCount + GameControl2.Instance.passRow / SkillChance.Instance.dragonChangeEachRound * SkillChance.Instance.dragonAddChance, SkillChance.Instance.dragonMaxChance);
        foreach (var ball in GameControl2.Instance.balls)
        {
            Roll(ball as DragonBall);
        }
    }

    void AddBall(object obj)
    {
        Roll(GameControl2.Instance.balls[GameControl2.Instance.balls.Count - 1] as DragonBall);
    }

    /// <summary>
    /// A dragon shows the theme's SkillImage. Fake balls are not DragonBalls and are skipped.
    /// </summary>
    void Roll(DragonBall ball)
    {
        if (ball == null) return;
        ball.IsDragon = UnityEngine.Random.value < dragonChance;
        BallInfo info = BallConfig.Instance.ballInfoList[GameControl2.Instance.ballThemeIndex];
        ball.ballImage.sprite = ball.IsDragon ? info.SkillImage : info.BallImage;
    }

    //技能释放
    public void Cast(Box2 box)
    {
        // With dragonDefaultDamageChance the fire does dragonDamage; otherwise it burns the box out.
        int damage = box.hp;
        if (UnityEngine.Random.value < SkillChance.Instance.dragonDefaultDamageChance)
        {
            damage = (int)SkillChance.Instance.dragonDamage;
        }
        BoxCtrl.DoHurt(box, damage);

        SoundManager.Play(SoundManager.SoundType.dragon);
    }
}
