/*
 * Gives some balls the ability to bounce, chosen by their index in GameControl2.Instance.balls. A
 * ball qualifies when its index is a multiple of SkillChance.Instance.bounceChance. Init marks the
 * balls that already exist, and the "AddBall" listener marks each newest ball until Destroy
 * removes it.
 */
using UnityEngine;

public class BounceSkill : ISkill
{

    public void Init()
    {
        for (int i = 0, len = GameControl2.Instance.balls.Count; i < len; i++)
        {
            // With bounceChance 3, indices 0, 3 and 6 qualify. Every ball is cast to BounceBall.
            if (i % SkillChance.Instance.bounceChance == 0)
            {
                ((BounceBall)GameControl2.Instance.balls[i]).canBounce = true;
            }
        }
        EventCenter.AddListener("AddBall", CanBounceOrNot);
    }

    public void Reset()
    {
    }

    public void Destroy()
    {
        EventCenter.RemoveListener("AddBall", CanBounceOrNot);
    }

    public bool EffectComplete()
    {
        return true;
    }

    void CanBounceOrNot(object obj)
    {
        if ((GameControl2.Instance.balls.Count - 1) % SkillChance.Instance.bounceChance == 0)
        {
            ((BounceBall)GameControl2.Instance.balls[GameControl2.Instance.balls.Count - 1]).canBounce = true;
        }
    }
}
