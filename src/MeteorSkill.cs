using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drops a pooled meteor on the struck box; MeteorEffect hurts the box it lands on and the eight
/// around it. The chance falls with rounds as the rainbow's does.
/// </summary>
public class MeteorSkill : ISkill
{
    List<MeteorEffect> pool = new List<MeteorEffect>();
    List<MeteorEffect> allUse = new List<MeteorEffect>();

    static float triggerChance = 0;

    public void Init()
    {
        RoundChange(null);
        EventCenter.AddListener("PASS_CHANGE", RoundChange);
    }

    public void Reset()
    {
    }

    /// <summary>
    /// Every meteor is back in the pool.
    /// </summary>
    public bool EffectComplete()
    {
        return pool.Count == allUse.Count;
    }

    public void Destroy()
    {
        EventCenter.RemoveListener("PASS_CHANGE", RoundChange);
        foreach (var effect in allUse)
        {
            effect.Stop();
            UnityEngine.Object.Destroy(effect.gameObject);
        }
        allUse.Clear();
        pool.Clear();
    }

    void RoundChange(object obj)
    {
        // passRow is 0 before the first row; Max keeps the chance finite.
        triggerChance = 1f / (SkillChance.Instance.meteorCoefficient * Mathf.Max(1, GameControl2.Instance.passRow));
    }

    public static bool CanCastOrNot()
    {
        return UnityEngine.Random.value < triggerChance;
    }

    //技能释放
    public void Cast(Box2 box)
    {
        MeteorEffect effect = null;
        if (pool.Count > 0)
        {
            effect = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        else
        {
            GameObject obj = PrefabManager.New("Effect/MeteorEffect");
            effect = obj.GetComponent<MeteorEffect>();
            obj.transform.SetParent(GameControl2.Instance.effectPanel, false);
            allUse.Add(effect);
            effect.Init(Cycle);
        }
        effect.Play(box.transform.position, null);
    }

    void Cycle(MeteorEffect effect)
    {
        pool.Add(effect);
    }
}
