using UnityEngine;

public class RainbowBall : BaseBall
{
    /// <summary>
    /// Passes the ball position along with the hit box to the rainbow skill.
    /// </summary>
    public override void OnBoxCollisionEnter(Box2 box)
    {
        if (RainbowSkill.CanCastOrNot())
        {
            RainbowSkill ls = BallManager.currentSkill as RainbowSkill;
            ls.Cast(box, transform.position);
        }
    }
}
