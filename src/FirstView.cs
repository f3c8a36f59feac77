/*
 * Shows the newcomer coin grant. One second after Start it shrinks its first child, hides itself
 * and has CoinView animate GameConstants.NOVICE_COIN coins, then removes this view when that
 * animation reports completion.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FirstView : View<FirstView>
{
    public Text coinText;
    GameObject go;

    void Start()
    {
        base.Start();
        coinText.text = "X" + GameConstants.NOVICE_COIN;
        Invoke("DoCoinAnimator", 1f);
    }

    void Update()
    {
    }

    private void DoCoinAnimator()
    {
        transform.GetChild(0).DOScale(Vector3.zero, 0.5f).OnComplete(() => { this.gameObject.SetActive(false); });
        View<CoinView>.GetInstance();
        CoinView.Instance.InitCoin(GameConstants.NOVICE_COIN, () =>
        {
            Destroy(go);
            MyCanvas.Main.RemoveView(this);
        });
    }
}
