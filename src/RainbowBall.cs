/*
 * On each box hit, casts the current RainbowSkill at that box from the ball's position when
 * RainbowSkill.CanCastOrNot allows it.
 */
using UnityEngine;

public class RainbowBall : BaseBall
{
    public override void OnBoxCollisionEnter(Box2 box)
    {
        if (RainbowSkill.CanCastOrNot())
        {
            RainbowSkill skill = BallManager.currentSkill as RainbowSkill;
            skill.Cast(box, transform.position);
        }
    }
}
