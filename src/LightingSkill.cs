using UnityEngine;

/// <summary>
/// A bolt runs on through the struck box the way the ball came in, hitting every box behind it in
/// that column or row. The chance falls with rounds as the rainbow's does; the damage grows.
/// </summary>
public class LightingSkill : ISkill
{
    static float triggerChance = 0;

    int damage = 1;

    public void Init()
    {
        RoundChange(null);
        EventCenter.AddListener("PASS_CHANGE", RoundChange);
    }

    public void Reset()
    {
    }

    /// <summary>
    /// The bolt has no animation to wait for.
    /// </summary>
    public bool EffectComplete()
    {
        return true;
    }

    public void Destroy()
    {
        EventCenter.RemoveListener("PASS_CHANGE", RoundChange);
    }

    void RoundChange(object obj)
    {
        // passRow is 0 before the first row; Max keeps the chance finite.
        triggerChance = 1f / (SkillChance.Instance.lightingCoefficient * Mathf.Max(1, GameControl2.Instance.passRow));
        // lightingDamage, plus lightingAddDamage every lightingChangeEachRound rounds, capped.
        damage = Mathf.Min(SkillChance.Instance.lightingDamage + GameControl2.Instance.passRow / SkillChance.Instance.lightingChangeEachRound * SkillChance.Instance.lightingAddDamage, SkillChance.Instance.lightingMaxDamage);
    }

    public static bool CanCastOrNot()
    {
        return UnityEngine.Random.value < triggerChance;
    }

    //技能释放
    public void Cast(Box2 box, Vector3 ballPos)
    {
        float deltaX = ballPos.x - box.transform.position.x;
        float deltaY = ballPos.y - box.transform.position.y;
        bool vertical = deltaX * deltaX < deltaY * deltaY;
        foreach (Box2 b in GameControl2.Instance.boxes)
        {
            // Y grows upwards and X leftwards, so a ball from below goes on to higher Y and a ball
            // from the right to higher X.
            bool behind = vertical
                ? b.X == box.X && (deltaY < 0 ? b.Y > box.Y : b.Y < box.Y)
                : b.Y == box.Y && (deltaX > 0 ? b.X > box.X : b.X < box.X);
            if (behind)
            {
                BoxCtrl.DoHurt(b, damage);
            }
        }

        SoundManager.Play(SoundManager.SoundType.lighting);
    }
}
