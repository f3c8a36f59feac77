/*
 * Ball that, while isDragon is set, counts box hits and casts the dragon skill on the hit that
 * makes the count equal SkillChance.Instance.dragonBlockCount. The count resets on the bottom
 * hook.
 */
using UnityEngine;

public class DragonBall : BaseBall
{

    //砖处理次数
    private int blockCount;

    //是否是火龙球
    public bool isDragon;

    public bool IsDragon
    {
        get
        {
            return isDragon;
        }

        set
        {
            isDragon = value;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public override void OnBoxCollisionEnter(Box2 box)
    {
        if (isDragon)
        {
            blockCount++;
            // Equality fires once per count: with a setting of 5, the fifth box casts and later
            // boxes do not until OnBottomCollisionEnter resets it. currentSkill is expected to be
            // a DragonSkill, as InitSkill sets for theme 4.
            if (blockCount == SkillChance.Instance.dragonBlockCount)
            {
                DragonSkill ds = BallManager.currentSkill as DragonSkill;
                ds.Cast(box);
            }
        }
    }

    public override void OnBottomCollisionEnter(GameObject go)
    {
        blockCount = 0;
    }
}
