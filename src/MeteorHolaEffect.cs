using DG.Tweening;
using UnityEngine;

/// <summary>
/// The glow where a meteor lands. Each meteor owns one: Play shows it, Cycle puts it away when the
/// meteor is done, Stop ends it at once.
/// </summary>
public class MeteorHolaEffect : MonoBehaviour
{
    Tween tween;

    public void Play(Vector3 pos)
    {
        if (tween != null) tween.Kill();
        transform.position = pos;
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
    }

    public void Cycle()
    {
        tween = transform.DOScale(0, 0.2f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void Stop()
    {
        if (tween != null) tween.Kill();
        gameObject.SetActive(false);
    }
}
