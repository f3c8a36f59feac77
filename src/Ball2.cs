/*
 * Single-ball component that records itself as the latest instance, skins its image by the current
 * ball theme, stores its velocity every physics step and plays a splash effect on collisions.
 * Create instantiates the prefab and returns whatever Awake stored in Instance, so it depends on
 * the new object's Awake having run during instantiation. FadeOut stops the ball, disables its
 * collider and fades it away before destroying it. Later calls are ignored because the first call
 * disables the component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ball2 : MonoBehaviour
{
    //单例
    public static Ball2 Instance = null;

    //刚体
    public Rigidbody2D rb2D;
    public CircleCollider2D cc2d;

    //将此球转换为道具球
    public bool popUp;

    //是否发射过的假球
    public bool isFaker;
    public Image ballImage;

    //前一帧的速度
    public Vector2 lastVelocity = Vector2.zero;

    //左右挡球碰撞名
    private const string leftWallName = "leftWall";
    private const string rightWallName = "rightWall";
    private const string bottomWallName = "ballBottom";

    //挡球碰撞次数
    public int hitWallCount;

    //道具层级
    private int propLayer = 13;

    //伤害值
    public int DamageValue
    {
        get
        {
            // Every hit from this ball counts as 1 damage.
            return 1;
        }
    }

    void Awake()
    {
        // Each new ball overwrites this static, so Instance refers to the most recently awakened
        // ball.
        Instance = this;
        rb2D = GetComponent<Rigidbody2D>();
        cc2d = GetComponent<CircleCollider2D>();
        // Gravity is off, so the ball moves only by the velocity it is given. The sprite path pads
        // 1 + ballThemeIndex to two digits: theme 0 loads BallSkin/ball01 and theme 9 loads
        // BallSkin/ball10.
        rb2D.gravityScale = 0;
        //设置小球贴图
        ballImage.overrideSprite = SpriteManager.Load("BallSkin/ball" + string.Format("{0:D2}",
            1 + GameControl2.Instance.ballThemeIndex));
    }

    void FixedUpdate()
    {
        // Refreshed every physics step, so it holds the velocity as of the latest FixedUpdate.
        lastVelocity = rb2D.velocity;
    }


    /// <summary>
    /// 实例化
    /// </summary>
    public static Ball2 Create()
    {
        PrefabManager.New("Ball2");
        return Instance;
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
        // A new CanvasGroup lets DOFade fade the ball and its child graphics together, and the
        // object is destroyed when the 1.2 second fade completes.
        var cg = gameObject.AddComponent<CanvasGroup>();
        cg.DOFade(0, 1.2f).OnComplete(
            () =>
            {
                Destroy(gameObject);
            }
        );
    }

    /// <summary>
    /// 发生碰撞
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        //不是落下全部小球且不是道具球且不是底部碰撞体，激活相应的水花特效
        if (!GameControl2.Instance.isDropAll
            && !collision.gameObject.name.Equals(bottomWallName) && collision.gameObject.layer != propLayer)
        {
            // When no contact points are reported, the splash falls back to the ball's own
            // position.
            if (collision.contacts.Length > 0)
            {
                Sputtering.Instance.PlaySputtering(collision.contacts[0].point);
            }
            else
            {
                Sputtering.Instance.PlaySputtering(gameObject.transform.position);
            }        
        }
    }

    
}
