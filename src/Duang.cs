/*
 * Wobbles its object forever: it turns -5 degrees, then makes ten 0.08 s yoyo swings of +10
 * degrees about z, an even count that ends where it began. A +5 degree turn then restores the
 * start before a 2 s pause and a repeat.
 */
using DG.Tweening;
using UnityEngine;

public class Duang : MonoBehaviour
{
    void Start()
    {
        GoDuang();
    }

    void Update()
    {
    }

    public void GoDuang()
    {
        gameObject.transform.Rotate(new Vector3(0, 0, -5));

        gameObject.transform.DORotate(new Vector3(0, 0, 10), 0.08f, RotateMode.LocalAxisAdd)
            .SetLoops(10, LoopType.Yoyo).OnComplete(() =>
            {
                gameObject.transform.Rotate(new Vector3(0, 0, 5));
                Invoke("GoDuang", 2f);
            }).SetEase(Ease.Linear);
    }

    private void Go()
    {
        GoDuang();
    }
}
