using UnityEngine;

/// <summary>
/// Clears the struck box's row or column. The chance starts at laserCoefficient and rises by
/// laserAddChance every laserChangeEachRound rounds, up to laserMaxChance.
/// </summary>
public class LaserSkill : ISkill
{
    static float triggerChance = 0;

    public void Init()
    {
        CheckChance();
        EventCenter.AddListener("PASS_CHANGE", RoundChange);
    }

    public void Reset()
    {
    }

    /// <summary>
    /// The damage lands at once; the flash fades out by itself in Sputtering.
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
        CheckChance();
    }

    public static bool CanCastOrNot()
    {
        return UnityEngine.Random.value < triggerChance;
    }

    //根据关卡进度调整激光球概率
    void CheckChance()
    {
        triggerChance = Mathf.Min(SkillChance.Instance.laserCoefficient + GameControl2.Instance.passRow / SkillChance.Instance.laserChangeEachRound * SkillChance.Instance.laserAddChance, SkillChance.Instance.laserMaxChance);
    }

    //技能释放
    public void Cast(Box2 box)
    {
        // With laserDefaultDamageChance the laser does the default 1; otherwise laserDamage of a
        // plain box's hp this round (passRow), at least 1.
        int damage = 1;
        if (UnityEngine.Random.value >= SkillChance.Instance.laserDefaultDamageChance)
        {
            damage = Mathf.Max(1, Mathf.RoundToInt(GameControl2.Instance.passRow * SkillChance.Instance.laserDamage));
        }

        // Row or column, 50/50.
        if (UnityEngine.Random.value < 0.5f)
        {
            BoxCtrl.ClearRow(box.Y, damage);
            Sputtering.Instance.PlayClearRow(box.transform.position);
        }
        else
        {
            BoxCtrl.ClearCol(box.X, damage);
            Sputtering.Instance.PlayClearColumn(box.transform.position);
        }

        SoundManager.Play(SoundManager.SoundType.laser);
    }
}
