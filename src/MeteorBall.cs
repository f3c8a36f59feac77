/*
 * On each box hit, casts the current MeteorSkill at that box when MeteorSkill.CanCastOrNot allows
 * it.
 */
using UnityEngine;

public class MeteorBall : BaseBall
{
    public override void OnBoxCollisionEnter(Box2 box)
    {
        if (MeteorSkill.CanCastOrNot())
        {
            MeteorSkill skill = BallManager.currentSkill as MeteorSkill;
            skill.Cast(box);
        }
    }
}
