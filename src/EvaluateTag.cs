/*
 * Shows one combo evaluation tag at a time: Create removes any tag already showing, spawns a new
 * one under the current game view, and gives it the text and the current combo color. The tag
 * punch-scales, counts down in fixed steps, and about a second later fires one particle burst per
 * two characters of its text before destroying itself. The static Instance links Create to the
 * object just spawned.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 消除小块过程中所触发的连击标签
/// </summary>
public class EvaluateTag : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Text tagText;

    // 限制时间
    private float duration = 2.0f;
    static private EvaluateTag Instance = null;
    // 1.  记录当前实例
    private void Awake()
    {
        // Create reads Instance right after PrefabManager.New, so this assignment must have run by
        // then.
        Instance = this;
    }

    //2. 冲击缩放动画
    private void Start()
    {
        this.transform.DOPunchScale(Vector3.one * .15f, .5f, 10);
    }

    //3. 控制显示限制时间,及爆炸小球
    private void FixedUpdate()
    {
        float prevDuration = duration;
        duration -= Time.fixedDeltaTime;
        if (duration < 1)
        {
            // prevDuration holds the value from before this tick, so the burst fires only on the tick that
            // crosses 1.
            if (prevDuration >= 1)
            {
                int count = tagText.text.Length / 2 + 1;
                GameObject boom;
                for (int i = 0; i < count; i++)
                {
                    boom = PrefabManager.New("Box2Boom");
                    boom.transform.SetParent(GameControl2.Instance.transform, false);
                    // For a five-character text, count is 3 and the offsets ((3-1)/2 - i) * 75
                    // give x = -75, 0 and +75 around the tag, a centered row 60 units up.
                    boom.transform.localPosition = Instance.transform.position + Vector3.back + Vector3.up * 60 + Vector3.left * ((count - 1) / 2.0f - i) * 75;
                    boom.GetComponent<ParticleSystem>().startColor = tagText.color;
                    GameObject.Destroy(boom, 1f);
                }
            }
            GameObject.Destroy(this.gameObject);
        }
    }
    //4. 设置标签文本.
    private void Set(string text, Color color)
    {
        tagText.text = text;
        tagText.color = color;
    }
    //5. 静态创建标签.,判断实例是否存在
    public static void Create(string str)
    {
        if (Instance != null)
        {
            GameObject.Destroy(Instance.gameObject);
        }
       PrefabManager.New("EvaluateTag");
       Instance.transform.SetParent(View<GameView2>.Current.transform, false);
       Instance.transform.localPosition = Vector2.up * 60;
       Instance.Set(str, ComboTag.CurrentColor);
    }
}
