using UnityEngine;

/// <summary>
/// Nothing on hits: after each new row PropCtrl.Luck asks CanCastOrNot, and on yes turns the
/// row's weakest box into an item through LuckEffect.
/// </summary>
public class LuckSkill : ISkill
{
    public void Init()
    {
    }

    public void Reset()
    {
    }

    /// <summary>
    /// LuckEffect destroys itself once the item is in place.
    /// </summary>
    public bool EffectComplete()
    {
        return LuckEffect.Instance == null;
    }

    public void Destroy()
    {
    }

    /// <summary>
    /// Only while the luck ball is in play, by luckChance.
    /// </summary>
    public static bool CanCastOrNot()
    {
        if (BallManager.currentSkill is LuckSkill && UnityEngine.Random.value < SkillChance.Instance.luckChance)
        {
            SoundManager.Play(SoundManager.SoundType.luck);
            return true;
        }
        return false;
    }
}
