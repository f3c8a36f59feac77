/*
 * Launches a spinning bubble projectile that hits once and then disappears. Start adds it to
 * PropCtrl.effectList and scales it to full size over 0.5 s. From 0.5 s on, each frame multiplies
 * its Rigidbody2D velocity by 1.02, so the speed-up depends on frame rate. The first collision
 * with a named wall, ballBottom or an object whose name contains "Box" sets isOver, fades the
 * bubble over 0.2 s and calls Destroy. A box collision also deals 1 damage.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BubbleEffect : PropEffectBase
{
    private GameObject go;
    private float time;
    private bool isOver;

    public override void Start()
    {
        go = transform.GetChild(0).gameObject;
        PropCtrl.effectList.Add(this);
        // A loop count of 1 plays the 0.5 s scale-up once.
        transform.DOScale(1, 0.5f).SetLoops(1, LoopType.Restart).SetEase(Ease.Linear);
    }

    public override void Update()
    {
        transform.Rotate(new Vector3(0, 0, 6));
        time += Time.deltaTime;
        if (time >= 0.5f)
        {
            // The growth compounds every frame; after 60 frames the speed is about 1.02^60 ≈ 3.3
            // times what it was.
            transform.GetComponent<Rigidbody2D>().velocity *= 1.02f;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // After its first wall or box the bubble only fades out; before, the sound plays on every
        // collision, even when neither branch below matches.
        if (isOver) return;
        Sequence s = DOTween.Sequence();
        SoundManager.Play(SoundManager.SoundType.BubbleOctopus_1, 1f);
        if (collision.gameObject.name.Equals("topWall") || collision.gameObject.name.Equals("leftWall") ||
            collision.gameObject.name.Equals("rightWall") || collision.gameObject.name.Equals("ballBottom"))
        {
            isOver = true;
            s.Append(go.transform.DOScale(1, 0.2f))
                .Join(go.GetComponent<Image>().DOFade(0f, 0.2f))
                .Join(transform.GetComponent<Image>().DOFade(0f, 0.2f))
                .OnComplete(() =>
                {
                    Destroy();
                });
        }
        else if (collision.gameObject.name.Contains("Box"))
        {
            isOver = true;
            // The damage is applied at the moment of impact, before the 0.2 s fade starts.
            BoxCtrl.DoHurt(collision.gameObject.GetComponent<Box2>(), 1);
            s.Append(go.transform.DOScale(1, 0.2f))
                .Join(go.GetComponent<Image>().DOFade(0f, 0.2f))
                .Join(transform.GetComponent<Image>().DOFade(0f, 0.2f))
                .OnComplete(() =>
                {
                    Destroy();
                });
        }
    }

    public override void Destroy()
    {
        PropCtrl.effectList.Remove(this);
        Destroy(transform.gameObject);
    }
}
