/*
 * A floating number label. Set places it under a parent with its text, and Start then raises it
 * 100 local units while fading it out over two seconds before destroying it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddBallTag : MonoBehaviour
{
    public CanvasGroup cg;
    public Text tagText;


    void Start()
    {
        transform.DOLocalMoveY(transform.localPosition.y + 100, 2);
        cg.DOFade(0, 2).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    /// <summary>
    /// Start reads localPosition the first time it runs, so a position set here before then is
    /// where the rise begins.
    /// </summary>
    public void Set(Transform par, Vector3 pos, string num)
    {
        transform.SetParent(par, false);
        transform.localPosition = pos;
        tagText.text = num;
    }
}
