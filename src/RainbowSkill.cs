/*
 * Runs the rainbow ball skill. A static trigger chance and a damage cap are recomputed from the
 * current pass row at Init and on every PASS_CHANGE event, and CanCastOrNot rolls against that
 * chance. Cast picks a diagonal direction from where the ball hit the box, damages the boxes
 * BoxCtrl returns for it and shows a pooled RainbowEffect. Effects come back to the pool through
 * Cycle when their animation ends, and Destroy removes the listener and destroys every effect
 * created.
 */
using System.Collections.Generic;
using UnityEngine;

public class RainbowSkill : ISkill
{
    /// <summary>
    /// pool holds idle effects, and allUse holds every effect ever created, whether idle or
    /// playing.
    /// </summary>
    List<RainbowEffect> pool = new List<RainbowEffect>();
    List<RainbowEffect> allUse = new List<RainbowEffect>();

    /// <summary>
    /// Static, so CanCastOrNot reads whatever the latest Init or RoundChange on any instance set.
    /// </summary>
    static float triggerChance = 0;

    Vector3 upVector = new Vector3(0, 0.3f, 0);
    Vector3 downVector = new Vector3(0, -0.3f, 0);
    Vector3 leftVector = new Vector3(-0.3f, 0, 0);
    Vector3 rightVector = new Vector3(0.3f, 0, 0);
    int minDamage = 1;
    int maxDamage = 1;

    public void Init()
    {
        // Example: a coefficient of 2 and pass row 5 give 1/10, so a roll succeeds about one time
        // in ten.
        triggerChance = 1f / (SkillChance.Instance.rainbowCoefficient * GameControl2.Instance.passRow);
        CheckDamage();
        EventCenter.AddListener("PASS_CHANGE", RoundChange);
    }

    public void Reset()
    {
        
    }

    public bool EffectComplete()
    {
        // True only when every created effect is back in the pool, meaning none is still
        // animating.
        return pool.Count == allUse.Count;
    }

    public void Destroy()
    {
        EventCenter.RemoveListener("PASS_CHANGE", RoundChange);
        foreach(var effect in allUse)
        {
            effect.Stop();
            UnityEngine.Object.Destroy(effect.gameObject);
        }
        allUse.Clear();
        pool.Clear();
    }

    void RoundChange(object obj)
    {
        triggerChance = 1f / (SkillChance.Instance.rainbowCoefficient * GameControl2.Instance.passRow);
        CheckDamage();
    }

    public static bool CanCastOrNot()
    {
        return UnityEngine.Random.value < triggerChance;
    }

    //根据关卡进度调整彩虹球伤害
    void CheckDamage()
    {
        // Integer division raises the cap once per rainbowChangeEachRound rows. Example: min 1,
        // row 7, every 3 rows, add 2 and cap 10 give 1 + 2*2 = 5.
        maxDamage = Mathf.Min(SkillChance.Instance.rainbowMinDamage + GameControl2.Instance.passRow / SkillChance.Instance.rainbowChangeEachRound * SkillChance.Instance.rainbowAddDamage,SkillChance.Instance.rainbowMaxDamage);
        Debug.Log("彩虹球最高伤害：" + maxDamage);
    }

    //技能释放
    public void Cast(Box2 box,Vector3 ballPos)
    {
        Direction dir = Direction.Left;
        Vector3 pos = Vector3.zero;
        int rotate = 0;
        int flipX = 1;
        int flipY = 1;
        //计算入射方向
        float deltaX = ballPos.x - box.transform.position.x;
        float deltaY = ballPos.y - box.transform.position.y;
        //入射方向是上下
        if (deltaX * deltaX < deltaY * deltaY) {
            if (deltaY > 0)
            {
                dir = Direction.Upper;
                pos = box.transform.position + upVector;
            }
            else
            {
                dir = Direction.Lower;
                flipY = -1;
                pos = box.transform.position + downVector;
            }

            // A vertical hit gets a random horizontal half, giving a diagonal such as Upper|Left.
            if (UnityEngine.Random.value < 0.5f)
            {
                dir |= Direction.Left;
            }
            else
            {
                dir |= Direction.Right;
                flipX = -1;
            }
        } else {
            //左右
            if (deltaX > 0)
            {
                dir = Direction.Right;
                flipX = -1;
                pos = box.transform.position + rightVector;
            }
            else
            {
                pos = box.transform.position + leftVector;
            }

            // For a side hit, the upper half flips the effect vertically, and both halves turn it
            // 90 or -90 degrees depending on the side.
            if(UnityEngine.Random.value < 0.5f)
            {
                dir |= Direction.Upper;
                flipY = -1;
                if ((dir & Direction.Right) != 0)
                {
                    rotate = 90;
                }
                else
                {
                    rotate = -90;
                }
            }
            else
            {
                dir |= Direction.Lower;
                if ((dir & Direction.Right) != 0)
                {
                    rotate = -90;
                }
                else
                {
                    rotate = 90;
                }
            }
        }

        var boxes = BoxCtrl.GetRainbow(box.X,box.Y,dir);
        foreach(var b in boxes)
        {
            // Range on ints excludes its top, so the +1 makes maxDamage reachable; each box rolls
            // its own damage.
            int damage = UnityEngine.Random.Range(minDamage, maxDamage + 1);
            BoxCtrl.DoHurt(b, damage);
        }
        SpawnEffect(pos, flipX, flipY, rotate);

        SoundManager.Play(SoundManager.SoundType.rainbow);
    }

    void SpawnEffect(Vector3 pos, int flipX,int flipY,int rotate)
    {
        RainbowEffect effect = null;
        // Reuses the most recently returned effect before creating a new one.
        if (pool.Count > 0)
        {
            effect = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        else
        {
            GameObject obj = PrefabManager.New("Effect/RainbowEffect");
            effect = obj.GetComponent<RainbowEffect>();
            obj.transform.SetParent(GameControl2.Instance.effectPanel, false);
            // Only new effects are registered and given the Cycle callback, because reused ones
            // already have it.
            allUse.Add(effect);
            effect.Init(Cycle);            
        }
        effect.Play(pos,flipX,flipY,rotate);
    }

    void Cycle(RainbowEffect effect)
    {
        pool.Add(effect);
    }
}
