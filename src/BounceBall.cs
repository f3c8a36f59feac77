/*
 * Ball that reflects off the bottom when canBounce is on and swaps sprites to show its state. The
 * bottom hook alternates: a bounce sets hasBounce, and the next bottom contact clears it and
 * restores the normal sprite and spin flag.
 */
using UnityEngine;

public class BounceBall : BaseBall
{

    //跨球样式是否开启
    public bool canBounce;
    //是否反弹过
    private bool hasBounce;

    // Start is called before the first frame update
    void Start()
    {
        // BaseBall's static name is private, so this sets the GameObject's name.
        name = "BounceBall";
    }

    public override void OnBottomCollisionEnter(GameObject go)
    {
        if (canBounce && !hasBounce)
        {
            // Reflects the velocity recorded before the contact about the up normal: (3, -5)
            // becomes (3, 5).
            rb2D.velocity = Vector2.Reflect(lastVelocity, Vector2.up);
            hasBounce = true;
            canCycle = false;
            ballImage.sprite = BallConfig.Instance.ballInfoList[GameControl2.Instance.ballThemeIndex].SkillImage;
        }
        else
        {
            hasBounce = false;
            ballImage.sprite = BallConfig.Instance.ballInfoList[GameControl2.Instance.ballThemeIndex].BallImage;
            canCycle = true;
        }
    }

    public override void BeforeShot()
    {
        base.BeforeShot();
        if (canBounce)
        {
            ballImage.sprite = BallConfig.Instance.ballInfoList[GameControl2.Instance.ballThemeIndex].SkillImage2;
        }
        else
        {
            ballImage.sprite = BallConfig.Instance.ballInfoList[GameControl2.Instance.ballThemeIndex].SkillImage;
        }
    }
}
