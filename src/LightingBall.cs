/*
 * On each box hit, casts the current LightingSkill at that box from the ball's position when
 * LightingSkill.CanCastOrNot allows it.
 */
using UnityEngine;

public class LightingBall : BaseBall
{
    public override void OnBoxCollisionEnter(Box2 box)
    {
        if (LightingSkill.CanCastOrNot())
        {
            LightingSkill ls = BallManager.currentSkill as LightingSkill;
            ls.Cast(box, transform.position);
        }
    }
}
