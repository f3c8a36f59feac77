/*
 * On each box hit, casts the current NinjaSkill at that box when NinjaSkill.CanCastOrNot allows
 * it.
 */
using UnityEngine;

public class NinjaBall : BaseBall
{
    public override void OnBoxCollisionEnter(Box2 box)
    {
        if (NinjaSkill.CanCastOrNot())
        {
            NinjaSkill skill = BallManager.currentSkill as NinjaSkill;
            skill.Cast(box);
        }
    }
}
