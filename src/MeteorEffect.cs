/*
 * Drives one reusable meteor. Init stores a callback that hands the meteor back, and creates its
 * hit effect under the effect panel; Init must run before Play or Stop. Play launches the meteor
 * toward a point and starts a two-second timeout. The first collision with a Box2 damages nearby
 * boxes, plays the hit effect, fades the sprite and then returns the meteor. If nothing is hit
 * before the timeout, the timeout resets the meteor and returns it instead.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MeteorEffect : MonoBehaviour
{
    public GameObject holaObj;
    public Transform metroTransform;
    public Transform metroSpriteTransform;

    public TrailRenderer trailRenderer;
    public Rigidbody2D rb2;
    public CircleCollider2D cc2d;

    System.Action<MeteorEffect> cycleAction;

    MeteorHolaEffect holaEffect;

    void Start ()
    {
	
    }

    void Update ()
    {	
    }

    public void Init(System.Action<MeteorEffect> cycleAction)
    {
        this.cycleAction = cycleAction;
        GameObject holaGo = PrefabManager.New("Effect/HolaEffect");
        this.holaEffect = holaGo.GetComponent<MeteorHolaEffect>();
        holaGo.transform.SetParent(GameControl2.Instance.effectPanel, false);
    }

    /// <summary>
    /// Set by the first Box2 collision and cleared by Play. It blocks repeat hits in one flight and
    /// stops the timeout from returning the meteor a second time.
    /// </summary>
    bool hit;

    public void Play(Vector3 pos, System.Action hurtAction)
    {
        hit = false;
        SoundManager.Play(SoundManager.SoundType.meteor_1, 1f);
       
        gameObject.SetActive(true);
        cc2d.enabled = true;
        // Starts the meteor 5 units left of and 5 units above the target, so a target at (2,3)
        // gives (-3,8,0). The force then pushes it down and to the right.
        transform.position = new Vector3(pos.x - 5, pos.y + 5, 0);
        rb2.AddForce(new Vector2(100, -100));

        delayCoroutine = StartCoroutine(Delay()); 
    }

    Coroutine delayCoroutine;

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(2);
        if(!hit)
        {
            rb2.velocity = Vector2.zero;
            // Restores full opacity at once, so a reused meteor is visible again.
            metroSpriteTransform.GetComponent<Image>().DOFade(1, 0);
            gameObject.SetActive(false);
            cycleAction(this);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    { 
        Box2 box = collision.gameObject.GetComponent<Box2>();
        if(box != null)
        { 
            if(!hit)
            {
                hit = true; 
                // Turns off the collider so that later contacts in the same flight cannot hit
                // again.
                cc2d.enabled = false;
                //DoHurt

                List<Box2> boxes = BoxCtrl.Get9(box.X, box.Y);
                foreach (var e in boxes)
                {
                    BoxCtrl.DoHurt(e, SkillChance.Instance.splashDamage);
                }
                if (box != null)
                {
                    BoxCtrl.DoHurt(box, SkillChance.Instance.meteorDamage);
                }//DoHurt   

                //播放粒子等
                if (collision.contacts.Length > 0)
                    holaEffect.Play(collision.contacts[0].point);
                else
                    holaEffect.Play(collision.gameObject.transform.position);

                StopCoroutine(delayCoroutine);
                // After a 0.3s delay the sprite fades out over 0.3s. Only then is the meteor reset
                // and passed back through cycleAction.
                metroSpriteTransform.GetComponent<Image>().DOFade(0, 0.3f).SetDelay(0.3f).OnComplete(() =>
                {
                    SoundManager.Play(SoundManager.SoundType.meteor_2, 1f);
                    rb2.velocity = Vector2.zero;
                    metroSpriteTransform.GetComponent<Image>().DOFade(1, 0);
                    gameObject.SetActive(false);
                    holaEffect.Cycle();
                    cycleAction(this);
                }); 
            }
        } 
    }

    /// <summary>
    /// DOKill(false) stops the tweens without running their OnComplete, so Stop never calls
    /// cycleAction.
    /// </summary>
    public void Stop()
    {
        holaEffect.Stop();
        if(delayCoroutine != null)
        {
            StopCoroutine(delayCoroutine);
        }
        metroSpriteTransform.GetComponent<Image>().DOKill(false);//杀死补间
        metroTransform.DOKill(false);//杀死补间
    }
}
