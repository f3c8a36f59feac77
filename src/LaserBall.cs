/*
 * On each box hit, casts the current LaserSkill at that box when LaserSkill.CanCastOrNot allows
 * it.
 */
using UnityEngine;

public class LaserBall : BaseBall
{
    public override void OnBoxCollisionEnter(Box2 box)
    {
        if (LaserSkill.CanCastOrNot())
        {
            LaserSkill ls = BallManager.currentSkill as LaserSkill;
            ls.Cast(box);
        }
    }
}
