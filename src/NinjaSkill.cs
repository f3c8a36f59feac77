using UnityEngine;

/// <summary>
/// Throws darts at the four boxes next to the struck one. The chance falls with rounds as the
/// rainbow's does; each dart does ninjaMinDamage to a maximum that grows with rounds.
/// </summary>
public class NinjaSkill : ISkill
{
    static float triggerChance = 0;

    int maxDamage = 1;

    public void Init()
    {
        RoundChange(null);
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
        EventCenter.RemoveListener("PASS_CHANGE", RoundChange);
    }

    void RoundChange(object obj)
    {
        // passRow is 0 before the first row; Max keeps the chance finite.
        triggerChance = 1f / (SkillChance.Instance.ninjaCoefficient * Mathf.Max(1, GameControl2.Instance.passRow));
        // ninjaDefaultMaxDamage, plus ninjaAddDamage every ninjaChangeEachRound rounds, capped.
        maxDamage = Mathf.Min(SkillChance.Instance.ninjaDefaultMaxDamage + GameControl2.Instance.passRow / SkillChance.Instance.ninjaChangeEachRound * SkillChance.Instance.ninjaAddDamage, SkillChance.Instance.ninjaMaxDamage);
    }

    public static bool CanCastOrNot()
    {
        return UnityEngine.Random.value < triggerChance;
    }

    //技能释放
    public void Cast(Box2 box)
    {
        foreach (var b in BoxCtrl.GetDarts(box.X, box.Y))
        {
            BoxCtrl.DoHurt(b, UnityEngine.Random.Range(SkillChance.Instance.ninjaMinDamage, maxDamage + 1));
        }

        SoundManager.Play(SoundManager.SoundType.ninja);
    }
}
