using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the coins gained for a moment, then adds them through GameData.ChangeCoin (so
/// COIN_CHANGE updates the screens) and calls done.
/// </summary>
public class CoinView : View<CoinView>
{
    public static CoinView Instance;
    public Text countText;

    void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void InitCoin(int count, Action done)
    {
        countText.text = "+" + count;
        SoundManager.Play(SoundManager.SoundType.color_coins);
        DOTween.Sequence().AppendInterval(0.5f).OnComplete(() =>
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
