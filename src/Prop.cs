/*
 * Drives one item placed on the board: contacts with balls fire effects by item type, and tweens
 * handle its appearing, fading and the saucer's sweep. Awake stores the newest item in the static
 * Instance and adds it to GameControl2's props list, and OnDestroy takes it out again. Create
 * spawns a prefab by type name and returns Instance, so it gets the new item only if that item's
 * Awake ran inside PrefabManager.New. Solid contacts give the bubble launcher and the saucer their
 * repeating effects. Trigger entries fire the one-shot items, most of which destroy themselves.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Prop : MonoBehaviour
{
    /// <summary>
    /// Every Awake overwrites this, so it points at the most recently created item, not at a unique
    /// one.
    /// </summary>
    public static Prop Instance = null;

    /// <summary>
    /// Holds the last spawned effect object; each case below overwrites it.
    /// </summary>
    private GameObject effect;
    /// <summary>
    /// Parent for bomb and poison effects, looked up by name in Awake.
    /// </summary>
    private Transform parent;

    public PropType propType;

    /// <summary>
    /// Target of the punch scale in DoScale.
    /// </summary>
    public RectTransform twitchGO;

    public UnityEngine.UI.Image effectImage;


    /// <summary>
    /// When set, triggering a Ball item marks guide step 2 as finished.
    /// </summary>
    public bool isGuide = false;
    /// <summary>
    /// Grid coordinates passed to the poison and bomb effects through SetPos.
    /// </summary>
    public int X;
    public int Y;

    public int hitCount;

    #region 泡泡章鱼
    private Transform launchPoint;
    private Transform ballContent;
    #endregion

    #region UFO
    private Transform UFO;
    private Transform Laser;

    /// <summary>
    /// Kept so that a new hit can cut short the laser flash that is still running.
    /// </summary>
    private Tween laserTween;
    /// <summary>
    /// Created only when the first half-sweep ends, so it stays null until then.
    /// </summary>
    public Tween sweepTween;
    #endregion

    private void OnDestroy()
    {
        // Undoes the registration made in Awake.
        GameControl2.Instance.props.Remove(this);
        // The saucer's rocking and edge-to-edge sweep loop forever, so they end with the item.
        if (propType == PropType.UFO)
        {
            UFO.DOKill();
            if (sweepTween != null)
                sweepTween.Kill();
        }
    }

    private void Awake()
    {
        Instance = this;
        GameControl2.Instance.props.Add(this);
        // Both lookups run for every item type, so the scene needs objects with exactly these
        // names.
        parent = GameObject.Find("EffectsParent").transform;
        ballContent = GameObject.Find("ballContent").transform;
        if (propType == PropType.BubbleOctopus)
        {
            // The "Point" under the second child gives the position and direction for spawning
            // bubbles.
            launchPoint = transform.GetChild(1).Find("Point");
        }
        else if (propType == PropType.UFO)
        {
            UFO = transform.Find("UFO");
            Laser = transform.Find("Laser");

            // Tilts to 10 degrees once, then rocks between 10 and -10 degrees forever.
            UFO.DORotate(new Vector3(0, 0, 10), 0.15f).OnComplete(() =>
            {
                UFO.DORotate(new Vector3(0, 0, -10), 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            });

            // The first leg moves from the current spot to 50 units inside the right edge of
            // GameView2's rect. passRow / 10 is integer division, so the speed changes in steps of
            // ten rows. Example: passRow 40 gives a 4 s leg (5 - 4 * 0.25) and a timeScale of 1.4.
            // The duration bottoms out at 2.5 s from passRow 100.
            Tween t = transform.DOLocalMoveX(GameView2.Instance.gameObject.GetComponent<RectTransform>().rect.width / 2 - 50, Mathf.Max(2.5f, 5 - GameControl2.Instance.passRow / 10 * 0.25f)).SetEase(Ease.Linear);
            t.timeScale = Mathf.Max(1, 1 + GameControl2.Instance.passRow / 10 * 0.1f);
            t.OnComplete(() =>
            {
                // Then it sweeps to the mirror point at the left edge and back forever. One
                // crossing takes 10 s minus 0.5 s per ten rows, never less than 5 s, and the same
                // growing timeScale speeds it up further.
                sweepTween = transform.DOLocalMoveX(-(GameView2.Instance.gameObject.GetComponent<RectTransform>().rect.width / 2 - 50), Mathf.Max(5, 10 - GameControl2.Instance.passRow / 10 * 0.5f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                sweepTween.timeScale = Mathf.Max(1, 1 + GameControl2.Instance.passRow / 10 * 0.1f);
            });
        }
    }

    /// <summary>
    /// Reapplies the depth-based timeScale to the looping sweep; has no effect until the first
    /// sweep has finished and sweepTween exists.
    /// </summary>
    public void UfoSpeed()
    {
        if (sweepTween != null)
            sweepTween.timeScale = Mathf.Max(1, 1 + GameControl2.Instance.passRow / 10 * 0.1f);
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Only bodies whose name contains "Ball" count, and only the bubble launcher and the saucer
    /// react. Neither is destroyed, so both fire again on every hit.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        BaseBall hit = collision.gameObject.GetComponent<BaseBall>();


        //泡泡章鱼
        if (propType == PropType.BubbleOctopus
            && collision.gameObject.name.Contains("Ball"))
        {
            SoundManager.Play(SoundManager.SoundType.BubbleOctopus_2);
            // Registers itself in PropCtrl.propList at most once, so that PropEnd can destroy it
            // when the game ends.
            if (!PropCtrl.propList.Contains(this))
            {
                PropCtrl.propList.Add(this);
            }
            effect = PrefabManager.New("Effect/BubbleEffect");
            effect.transform.SetParent(ballContent);
            effect.transform.position = launchPoint.position;
            effect.transform.localScale = Vector3.zero;
            // The bubble is fired at 3 units per second.
            effect.GetComponent<Rigidbody2D>().velocity = Quaternion.Euler(0, 0, launchPoint.parent.position.z) * launchPoint.up * 3;
        }

        //UFO
        if (propType == PropType.UFO && collision.gameObject.name.Contains("Ball"))
        {
            SoundManager.Play(SoundManager.SoundType.laser);
            // A hit during a running flash kills that tween and resets the beam before the flash
            // restarts.
            if (laserTween != null)
            {
                laserTween.Kill();
                Laser.gameObject.SetActive(false);
                Laser.localScale = new Vector3(0, 25, 1);
            }
            // Each flash starts 1.5 wide, shrinks to zero width in 0.5 s, then hides.
            Laser.localScale = new Vector3(1.5f, 25, 1);
            Laser.gameObject.SetActive(true);
            laserTween = Laser.DOScaleX(0, 0.5f).OnComplete(() =>
            {
                Laser.gameObject.SetActive(false);
            });
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // A ball entering the trigger fires the one-shot items. Nothing happens while GameControl2
        // is dropping all balls.
        BaseBall ball = collider.gameObject.GetComponent<BaseBall>();
        if (ball != null)
        {
            if (GameControl2.Instance.isDropAll)
            {
                return;
            }
            //碰撞后触发道具效果
            switch (propType)
            {
                case PropType.Ball:
                    GameControl2.Instance.OnPropTrigger(propType, transform.localPosition);
                    // Unity defers Destroy to the end of the frame, so the code below can still
                    // read this transform.
                    Destroy(gameObject);
                    
                    // The burst is drawn one unit in front (z -1) and removed after one second.
                    GameObject BallBoom = PrefabManager.New("PropBallBoom");
                    BallBoom.transform.SetParent(GameControl2.Instance.boxContent, false);
                    BallBoom.transform.localPosition = this.transform.localPosition + new Vector3(0, 0, -1);

                    Destroy(BallBoom, 1f);
                    SoundManager.Play(SoundManager.SoundType.color_colorchange);

                    if (isGuide)
                    {
                        NewPlayControl.isFinishStep2 = true;
                    }

                    break;
                case PropType.UFO:
                    break;
                case PropType.Poison:
                    Destroy(gameObject);
                    effect = PrefabManager.New("Effect/PoisonEffect");
                    effect.transform.SetParent(parent);
                    effect.transform.position = transform.position;
                    effect.transform.localScale = Vector3.one;
                    // The grid position is set through PoisonEffect's static Instance, not through
                    // the spawned object.
                    PoisonEffect.Instance.SetPos(X, Y);
                    // Tracked so that PropCtrl can reach the active poison effects.
                    PropCtrl.poisonEffectList.Add(effect.GetComponent<PoisonEffect>());
                    break;
                case PropType.Phantom:
                    SoundManager.Play(SoundManager.SoundType.Phantom_1);
                    Destroy(gameObject);
                    // Six copies at 60, 120, ... 360 degrees, each flying at speed 5 along its own
                    // right axis, make an even six-way burst.
                    float rotateAngle = 60;
                    for (int i = 0; i < 6; i++)
                    {
                        effect = PrefabManager.New("Effect/PhantomEffect");
                        effect.transform.SetParent(ballContent);
                        effect.transform.position = transform.position;
                        effect.transform.localScale = Vector3.zero;
                        effect.transform.localEulerAngles = new Vector3(0, 0, rotateAngle);
                        float speed = 5;
                        effect.GetComponent<Rigidbody2D>().velocity = effect.transform.right * speed;
                        rotateAngle += 60;
                    }
                    break;
                case PropType.Bomb:
                    SoundManager.Play(SoundManager.SoundType.Bomb_1);
                    Destroy(gameObject);
                    effect = PrefabManager.New("Effect/BombEffect");
                    effect.transform.SetParent(parent);
                    effect.transform.position = transform.position;
                    effect.transform.localScale = Vector3.one;
                    BombEffect.Instance.SetPos(X, Y);
                    break;
                case PropType.Snooker:
                    SoundManager.Play(SoundManager.SoundType.Snooker_1);
                    Destroy(gameObject);
                    BaseBall extraBall = new BaseBall();
                    // Integer division adds one extra ball per 15 rows to a base of 5, capped at
                    // 9. Example: passRow 32 gives 5 + 2 = 7.
                    int extraCount = Mathf.Min(9, 5 + GameControl2.Instance.passRow / 15);
                    // Dividing by extraCount + 1 leaves one slot at angle 0 for the hitting ball.
                    // Example: extraCount 5 gives 60-degree steps at 60..300.
                    float angleStep = 360 / ((float)(extraCount + 1));
                    float angle = angleStep;
                    for (int i = 0; i < extraCount; i++)
                    {
                        // Each extra ball starts where the item was and gets the hitting ball's
                        // velocity rotated by its own angle. Speed is kept and the directions fan
                        // out evenly.
                        extraBall = GameControl2.Instance.AddSnooker(transform.localPosition + transform.parent.parent.localPosition);
                        extraBall.rb2D.velocity = Quaternion.Euler(0, 0, angle) * ball.rb2D.velocity;

                        angle += angleStep;
                    }
                    break;
                case PropType.BubbleOctopus:
                    break;
            }
        }
    }

    /// <summary>
    /// Kills any running punch first so that scales don't stack. It then restarts a 20% punch on
    /// twitchGO from scale 1 and snaps back to 1 at the end.
    /// </summary>
    private void DoScale()
    {
        Vector3 startScale = Vector3.one;
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }
        twitchGO.localScale = startScale;
        scaleTween = twitchGO.DOPunchScale(startScale * 0.2f, 0.15f, 10, 1.0f)
                .OnComplete(
            delegate
            {
                twitchGO.localScale = startScale;
            }
            );
    }

    /// <summary>
    /// Prefab names are "Prop" plus the enum name. PropCtrl maps config Ids to these values as Id +
    /// 1, so the numbers matter.
    /// </summary>
    public enum PropType
    {
        Ball = 0,
        Bomb = 1,
        Phantom = 2,
        Poison = 3,
        BubbleOctopus = 4,
        UFO = 5,
        Snooker = 6,
        Ball1 = 7
    }

    private float startScale = 0.1f;
    private float endScale = 0.6f;

    private Tween scaleTween;

    //生成prop
    public static Prop Create(PropType pt)
    {
        GameObject propGo = PrefabManager.New("Prop" + pt);
        propGo.transform.localScale = Vector3.zero;
        // Pops in from zero: it overshoots to 0.65 and settles at 0.5, or goes to 1.15 and settles
        // at 1 for the saucer.
        Sequence s = DOTween.Sequence();
        if (pt != PropType.UFO)
        {
            s.Append(propGo.transform.DOScale(0.65f, 0.2f)).Append(propGo.transform.DOScale(0.5f, 0.2f));
        }
        else
        {
            s.Append(propGo.transform.DOScale(1.15f, 0.2f)).Append(propGo.transform.DOScale(1f, 0.2f));
        }
        // The Ball spins as a whole. The bubble launcher spins only its second child, which also
        // holds the launch point, so its bubbles leave in a turning direction.
        if (pt == PropType.Ball)
        {
            Instance.transform.gameObject.AddComponent<BallRotate>();
        }
        else if (pt == PropType.BubbleOctopus)
        {
            Instance.transform.GetChild(1).gameObject.AddComponent<BallRotate>();
        }
        return Instance;
    }

    public void FadeOut()
    {
        // The enabled flag works as a once-only guard, so a repeated call adds no second
        // CanvasGroup and no second fade.
        if (!this.enabled)
        {
            return;
        }
        this.enabled = false;
        // The collider goes off first, so the item can't be hit during its 1.2 s fade before it is
        // destroyed.
        GetComponent<CircleCollider2D>().enabled = false;
        CanvasGroup cg = gameObject.AddComponent<CanvasGroup>();
        cg.DOFade(0f, 1.2f).OnComplete(delegate ()
        {
            Destroy(gameObject);
        });
    }

    /// <summary>
    /// Blinks the alpha between 1 and 0.3 twice over 2 s, then runs callback. The item stays in
    /// place.
    /// </summary>
    public void DOBoxFade(TweenCallback callback)
    {
        CanvasGroup cg = gameObject.AddComponent<CanvasGroup>();
        Sequence colorSequence = DOTween.Sequence();
        colorSequence
            .Append(cg.DOFade(0.3f, 0.5f))
            .Append(cg.DOFade(1f, 0.5f))
            .Append(cg.DOFade(0.3f, 0.5f))
            .Append(cg.DOFade(1f, 0.5f))
            .OnComplete(callback);
    }

    /// <summary>
    /// Public wrapper so that static code such as PropCtrl.PropEnd can destroy the item's
    /// GameObject.
    /// </summary>
    public void Destroy() {
        Destroy(gameObject);
    }

}
