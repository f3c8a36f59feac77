/*
 * A poison cloud that hurts the boxes around a grid cell until its configured life runs out.
 * SetPos must be called first: it registers the effect and captures the boxes, and only after that
 * does Update start damaging, replaying the sound and counting life. The Quan ring grows in and
 * slows its spin. On EndEffect it speeds up, shrinks and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class PoisonEffect : PropEffectBase
{
    /// <summary>
    /// Holds the most recently awakened poison effect; earlier ones stay alive but lose this
    /// reference.
    /// </summary>
    private static PoisonEffect _instance;
    private Transform quan;
    private Tween growTween;
    private float _time;
    private float _timeSound;
    private float lifeTime;
    private float totalTime;

    private bool isHurt;
    List<Box2> nearBoxes = new List<Box2>();

    public static PoisonEffect Instance
    {
        get { return _instance; }
    }

    public override void Awake()
    {
        _instance = this;
        quan = transform.Find("Quan");
        totalTime = PropConfig.Instance.propList[2].Life;
    }

    public override void Start()
    {
        // SetUpdate(true) lets the grow tween run even when Time.timeScale is zero.
        growTween = quan.DOScale(0.75f, 0.5f).SetLoops(1).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
        {
            SoundManager.Play(SoundManager.SoundType.Poison_1, 1f);
            spinSpeed = 5;
        });
    }

    public override void SetPos(int x, int y)
    {
        PropCtrl.effectList.Add(this);
        nearBoxes = BoxCtrl.Get9(x, y);
        isHurt = true;
    }

    private int spinSpeed = 25;
    public override void Update()
    {
        quan.Rotate(new Vector3(0, 0, spinSpeed));

        if (isHurt)
        {
            _time += Time.deltaTime;
            // The tick interval shortens as passRow grows, with a floor of 0.5 seconds. For
            // example, passRow 30 gives 1 - 0.3 = 0.7 seconds, and from 50 onward it stays at 0.5.
            if (_time >= Mathf.Max(0.5f, 1f - GameControl2.Instance.passRow / 10 * 0.1f))
            {
                _time = 0;
                foreach (var item in nearBoxes)
                {
                    // Boxes destroyed since SetPos compare equal to null and are skipped.
                    if (item != null)
                        BoxCtrl.DoHurt(item, 1);
                }
            }

            _timeSound += Time.deltaTime;
            if (_timeSound >= 2.1f)
            {
                _timeSound = 0;
                SoundManager.Play(SoundManager.SoundType.Poison_1, 1f);
            }

            lifeTime += Time.deltaTime;
            if (lifeTime >= totalTime)
            {
                lifeTime = 0;
                EndEffect();
            }
        }
    }

    public override void Destroy()
    {
        PropCtrl.effectList.Remove(this);
        GameObject.Destroy(this.gameObject);
    }

    public override void EndEffect()
    {
        isHurt = false;
        spinSpeed = 25;
        quan.DOScale(0f, 0.5f).SetLoops(1).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy();
        });
    }
}
