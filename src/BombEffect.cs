/*
 * Plays a bomb blast at a grid cell and damages the boxes around it. SetPos adds the effect to
 * PropCtrl.effectList and stores the boxes from BoxCtrl.Get9 for (x, y). It then runs a single
 * sequence: a 0.2 s pop of the ring and bomb, after which each stored box is shocked and damaged,
 * then a 0.8 s expansion with fade-out. Destroy runs when the sequence finishes, so the effect
 * leaves the list and the scene together. Awake must run before SetPos because it looks up the
 * children.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BombEffect : PropEffectBase
{
    private static BombEffect _instance;
    public static BombEffect Instance { get { return _instance; } }

    /// <summary>
    /// 用于动态加载父节点子物体
    /// </summary>
    private Transform quan;
    /// <summary>
    /// Each bomb's Awake points quan and bomb to its own children.
    /// </summary>
    private Transform bomb;

    public List<Sprite> spList = new List<Sprite>();

    public override void Awake()
    {
        _instance = this;
        quan = transform.Find("Quan");
        bomb = transform.Find("Bomb");
    }

    public override void Start()
    {
        // Random.Range with ints excludes the upper bound, so this picks index 0, 1 or 2, and
        // spList needs at least three sprites.
        bomb.GetComponent<SpriteRenderer>().sprite = spList[Random.Range(0, 3)];
    }

    public override void SetPos(int x, int y)
    {
        PropCtrl.effectList.Add(this);
        nearBoxes = BoxCtrl.Get9(x, y);
        Sequence s = DOTween.Sequence();
        // Runs the sequence on unscaled time, so the blast still plays while Time.timeScale is 0.
        s.SetUpdate(true);
        s.Append(quan.DOScale(0.7f, 0.2f))
            .Join(quan.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f))
            .Join(bomb.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f))
            .Join(bomb.DOScale(2f, 0.2f).OnComplete(() =>
            {
                foreach (Box2 box in nearBoxes)
                {
                    box.Shock(BoxCtrl.Directions(x, y, box));
                    // Integer division makes damage grow by one every 15 rows, capped at 7; for
                    // example, passRow 40 gives 3 + 2 = 5, and damage stays at 7 from passRow 60
                    // on.
                    BoxCtrl.DoHurt(box, Mathf.Min(7, 3 + GameControl2.Instance.passRow / 15));
                }
            }))
            .Append(quan.DOScale(1f, 0.8f).OnComplete(() =>
            {
                // Follows the 0.2 s pop, the two fade-outs joined to it, and ends the effect.
                Destroy();
            }))
            .Join(quan.GetComponent<SpriteRenderer>().DOFade(0f, 0.8f))
            .Join(bomb.GetComponent<SpriteRenderer>().DOFade(0f, 0.8f));
    }

    public override void Destroy()
    {
        PropCtrl.effectList.Remove(this);
        Destroy(gameObject);
    }

    private List<Box2> nearBoxes = new List<Box2>();
}
