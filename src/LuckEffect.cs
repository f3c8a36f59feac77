/*
 * Plays a pop-and-wobble on the child "Image" when Luck is called. The image scales up and back,
 * then rotates to -30, 60 and -30 degrees, and the box is hidden at that point. The image then
 * shrinks to zero, after which a prop of the given type is added at box.X and both the box and
 * this effect object are destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class LuckEffect : MonoBehaviour
{
    private static LuckEffect _instance;

    public static LuckEffect Instance { get { return _instance; } }

    /// <summary>
    /// 用于动态加载父节点子物体
    /// </summary>
    private static Transform luck;

    private void Awake()
    {
        _instance = this;
        luck = transform.Find("Image");
    }

    public void Luck(Box2 box, Prop.PropType type)
    {
        Sequence s = DOTween.Sequence();
        s.Append(luck.DOScale(1.3f, 0.2f))
            .Append(luck.DOScale(1f, 0.1f))
            .Append(luck.DORotate(new Vector3(0, 0, -30), 0.1f))
            .Append(luck.DORotate(new Vector3(0, 0, 60), 0.2f))
            .Append(luck.DORotate(new Vector3(0, 0, -30), 0.1f).OnComplete(() =>
            {
                box.gameObject.SetActive(false);
            }))
            .Append(luck.DOScale(0, 0.2f).OnComplete(() =>
            {
                GameControl2.Instance.AddProp(box.X, type, false);
                Destroy(box.gameObject);
                Destroy(gameObject);
            }));
    }
}
