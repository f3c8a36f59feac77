/*
 * Skill lifecycle contract: Init, Reset, an EffectComplete query, and Destroy.
 */
using UnityEngine;

public interface ISkill
{
    void Init();

    void Reset();

    bool EffectComplete();

    void Destroy();
}
