/*
 * A phantom prop effect that scales and fades in over 0.2 seconds and damages each Box it touches.
 * It removes itself one second after touching the top, left or right wall or the ballBottom
 * collider. It joins PropCtrl.effectList on Start and leaves it on Destroy.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PhantomEffect : PropEffectBase
{
    public override void Start()
    {
        PropCtrl.effectList.Add(this);
        DOTween.Sequence().Append(transform.DOScale(1, 0.2f)).Join(transform.GetComponent<Image>().DOFade(1, 0.2f)).SetLoops(1).SetEase(Ease.Linear);
    }

    public override void Destroy()
    {
        // A second wall within the one-second linger calls this again, after the first removal.
        if (this == null) return;
        PropCtrl.effectList.Remove(this);
        GameObject.Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name.Contains("Box"))
        {
            // Damage grows with passRow and is capped at 5. For example, passRow 30 gives 1 +
            // 30/15 = 3, and from 60 onward it stays at 5.
            BoxCtrl.DoHurt(collision.gameObject.GetComponent<Box2>(), Mathf.Min(5, 1 + GameControl2.Instance.passRow / 15));
        }
        if (collision.gameObject.name.Equals("topWall") || collision.gameObject.name.Equals("leftWall") || collision.gameObject.name.Equals("rightWall"))
        {
            DOTween.Sequence().AppendInterval(1).OnComplete(() =>
            {
                Destroy();
            }).Play();
        }

        if (collision.gameObject.name.Equals("ballBottom"))
        {
            DOTween.Sequence().AppendInterval(1).OnComplete(() =>
            {
                Destroy();
            }).Play();
        }
       
    }
}
