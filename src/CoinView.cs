using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows coins flying to the coin counter, then adds them through GameData.ChangeCoin (so
/// COIN_CHANGE updates the screens) and calls done.
/// </summary>
public class CoinView : View<CoinView>
{
    public static CoinView Instance;
    public Text countText;
    /// <summary>Copied once for each flying coin.</summary>
    public GameObject coin;
    const int FlyingCoins = 10;

    void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void InitCoin(int count, Action done)
    {
        countText.text = "+" + count;
        SoundManager.Play(SoundManager.SoundType.color_coins);
        Vector3 target = GameView2.Instance != null ? GameView2.Instance.coinImage.transform.position : coin.transform.position;
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < FlyingCoins; i++)
        {
            GameObject flying = Instantiate(coin, coin.transform.parent);
            flying.SetActive(true);
            seq.Insert(i * 0.05f, flying.transform.DOMove(target, 0.5f).OnComplete(() => Destroy(flying)));
        }
        seq.OnComplete(() =>
        {
            GameData.ChangeCoin(count);
            SoundManager.Play(SoundManager.SoundType.gain_gold);
            MyCanvas.Main.RemoveView(this);
            if (done != null)
            {
                done();
            }
        });
    }
}
