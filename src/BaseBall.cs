/*
 * Base component for every themed ball. Create adds a chosen subclass to a new Ball2 prefab
 * instance, Awake skins it from BallConfig by theme and starts a slow idle spin, and FixedUpdate
 * keeps the last physics velocity. OnCollisionEnter2D plays splash effects and routes prop and
 * wall contacts to virtual hooks for subclasses to override. The box and bottom hooks are declared
 * here but are not called by this class. BeforeShot and AfterCycle switch between the fast and
 * slow spin.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BaseBall : MonoBehaviour, IBall
{

    //刚体
    public Rigidbody2D rb2D;
    public CircleCollider2D cc2d;

    //是否发射状态过的假球
    public bool isFaker;
    public Image ballImage;
    private Transform ballTransform;
    //伤害值
    public int damageValue = 1;
    //旋转角度
    private Vector3 rotateValue = new Vector3(0, 0, 359);
    //是否允许球旋转
    public bool canCycle = true;
    //前一帧的速度
    public Vector2 lastVelocity = Vector2.zero;
    //设置球的颜色
    public Color Color { set { ballImage.color = value; } }

    /// <summary>
    /// Being static and private, this field hides the inherited name inside this class. Create's
    /// assignment therefore stores the type name here rather than renaming the GameObject.
    /// Subclasses cannot see it, so in a subclass name refers to the GameObject's name.
    /// </summary>
    private static string name;

    //道具层级
    private int propLayer = 13;
    //墙层级
    private int wallLayer = 12;
    //砖层级
    private int boxLayer = 8;

    /// <summary>
    /// 实例化球
    /// </summary>
    public static T Create<T>()
        where T : Component
    {
        // typeof(T).ToString() gives the full type name; for a class in the global namespace such
        // as NormalBall, that is just NormalBall.
        name = typeof(T).ToString();
        // AddComponent runs the new component's Awake, so the returned ball is already skinned and
        // spinning.
        var ball = PrefabManager.New("Ball2").AddComponent<T>();
        return ball;
    }

    /// <summary>
    /// 实例化斯诺克台面的假球
    /// </summary>
    public static NormalBall CreateSnooker()
    {
        var ball = PrefabManager.New("Ball2").AddComponent<NormalBall>();
        // The ball is marked as a fake ball and tinted with a fixed color.
        ball.isFaker = true;
        ball.Color = new Color32(245, 34, 88, 255);
        return ball;
    }

    void Awake()
    {
        rb2D = GetComponent<Rigidbody2D>();
        cc2d = GetComponent<CircleCollider2D>();
        // The prefab needs a child named Image. Only that child's transform spins, so the physics
        // body itself is not rotated.
        ballTransform = transform.Find("Image");
        ballImage = ballTransform.GetComponent<Image>();
        rb2D.gravityScale = 0;
        // ballThemeIndex must be a valid index into BallConfig's list.
        BallInfo ballInfo = BallConfig.Instance.ballInfoList[GameControl2.Instance.ballThemeIndex];
        ballImage.sprite = ballInfo.BallImage;
        AfterCycle();
    }

    void FixedUpdate()
    {
        lastVelocity = rb2D.velocity;
    }

    public void Shot(Vector3 vector)
    {
        // Velocity is set directly, with no force applied and no clamping.
        rb2D.velocity = vector;
    }

    public void FadeOut()
    {
        // The first call disables the component, so any repeated call returns here and does not
        // start a second fade.
        if (!enabled)
            return;
        enabled = false;
        rb2D.velocity = Vector2.zero;
        GetComponent<CircleCollider2D>().enabled = false;
        var cg = gameObject.AddComponent<CanvasGroup>();
        cg.DOFade(0, 1.2f).OnComplete(
            () =>
            {
                Destroy(gameObject);
            }
        );
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //不是落下全部小球且不是道具球且不是底部碰撞体，激活相应的水花特效
        if (!GameControl2.Instance.isDropAll
            && !collision.gameObject.name.Equals("ballBottom"))
        {
            // Prop contacts get no splash but still reach OnPropCollisionEnter below.
            if (!collision.gameObject.name.Equals("ballBottom") && collision.gameObject.layer != propLayer)
            {
                if (collision.contacts.Length > 0)
                {
                    Sputtering.Instance.PlaySputtering(collision.contacts[0].point);
                }
                else
                {
                    Sputtering.Instance.PlaySputtering(gameObject.transform.position);
                }
            }

            // Layer 13 is props and layer 12 is walls. Other layers, including boxes on 8, trigger
            // no hook here.
            if (collision.gameObject.layer == propLayer)
            {
                OnPropCollisionEnter(collision.gameObject);
            }
            else if (collision.gameObject.layer == wallLayer)
            {
                OnWallCollisionEnter();
            }
        }
    }

    /// <summary>
    /// 在底部就会触碰到的事件
    /// </summary>
    public virtual void OnBottomCollisionEnter(GameObject go = null)
    {
    }
    /// <summary>
    /// These are empty default hooks, so a subclass overrides only the events its skill needs.
    /// </summary>
    public virtual void OnWallCollisionEnter(GameObject go = null)
    {
    }
    /// <summary>
    /// Box碰撞事件
    /// </summary>
    public virtual void OnBoxCollisionEnter(Box2 box = null)
    {
    }
    public virtual void OnPropCollisionEnter(GameObject go = null)
    {
    }
    public virtual void BeforeShot()
    {
        // Fast spin, one turn per 0.5 seconds, while a shot is in flight; the idle spin is killed
        // first, so the two rotations never stack.
        ballTransform.DOKill(false);
        ballTransform.DORotate(rotateValue, 0.5f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
    }
    public virtual void AfterCycle()
    {
        // The running spin is killed without completing, and a loop of one turn per 3 seconds
        // starts. A 359 degree target with FastBeyond360 and a linear ease gives a steady endless
        // rotation.
        ballTransform.DOKill(false);
        ballTransform.DORotate(rotateValue, 3f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
    }


}
