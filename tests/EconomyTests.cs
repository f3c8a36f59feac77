/*
 * Checks coin bookkeeping through ChangeCoin: a gain raises Coin and GainCoins, a spend lowers
 * Coin and adds to SpendCoins, and each call here raises COIN_CHANGE with the balance after it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EconomyTests
{
    [Fact]
    public void CoinGainAndSpendFollowTheBalance()
    {
        TestGame.NewData(new { Coin = 100 });
        var seen = new List<object>();
        System.Action<object> listener = o => seen.Add(o);
        EventCenter.AddListener("COIN_CHANGE", listener);

        GameData.ChangeCoin(50);
        Assert.Equal(150, GameData.Coin);
        Assert.Equal(50, GameData.GainCoins);

        GameData.ChangeCoin(-120);
        Assert.Equal(30, GameData.Coin);
        Assert.Equal(120, GameData.SpendCoins);

        // Only 30 coins are held, so spending 31 is refused and no total moves.
        GameData.ChangeCoin(-31);
        Assert.Equal(30, GameData.Coin);
        Assert.Equal(120, GameData.SpendCoins);
        Assert.Equal(50, GameData.GainCoins);

        Assert.Equal(new object[] { 150, 30, 30 }, seen.ToArray());
        EventCenter.RemoveListener("COIN_CHANGE", listener);
        Assert.Equal(50, PlayerPrefs.GetInt("GainCoins"));
    }
}
