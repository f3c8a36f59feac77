/*
 * Static helpers that send analytics events through the Facebook SDK's FB.LogAppEvent, plus
 * play-time tracking stored in PlayerPrefs so it carries across sessions. startGameTime marks
 * where the current span began. UPBackupGameTime snapshots that span into backupGameTime,
 * CheckBackupGameTime folds a pending snapshot into cacheGameTime, and UPCacheGameTime adds the
 * span directly. LogTimeEvent reports the total and then resets both stores and IsUseRevive.
 * LogGoldNumEvent sends coin totals only when the stored LastTimeDate differs from today. Many
 * methods return early when FB is not initialized, while others call the SDK without that check.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// A MonoBehaviour whose members are all static, so callers use them through the class name and
/// never need a scene instance.
/// </summary>
public class Analysis : MonoBehaviour
{
	//记录用户总共进入游戏多久的时间
	public static bool IsPalying = false;
	/// <summary>
	/// Time.time at the start of the current timing span; every elapsed figure here is Time.time
	/// minus this value. For example, a start at 30 s and a current time of 95 s give a 65 s span.
	/// </summary>
	public static float startGameTime = 0f;

	public static DateTime LastTimeDate
	{
		// Stored as text from DateTime.ToString() and parsed back with Convert.ToDateTime; when
		// the key is absent, the fallback string is parsed instead.
		get { return Convert.ToDateTime(PlayerPrefs.GetString("LastTimeDate", "001/1/1 00:00:00")); }
		set { PlayerPrefs.SetString("LastTimeDate", value.ToString()); }
	}

	public static float cacheGameTime
	{
		// Seconds accumulated from earlier spans. PlayerPrefs.GetFloat returns 0 for a missing
		// key, so a fresh install starts at zero.
		get { return PlayerPrefs.GetFloat("cacheGameTime"); }
		set { PlayerPrefs.SetFloat("cacheGameTime", value); }
	}

	public static float backupGameTime
	{
		// Snapshot of the current span, persisted so the time is not lost if the session ends
		// before UPCacheGameTime runs. Zero means nothing is pending.
		get { return PlayerPrefs.GetFloat("backupGameTime"); }
		set { PlayerPrefs.SetFloat("backupGameTime", value); }
	}

	public static void LogGoldNumEvent()
	{
		// Only the date part is stored. The first call on a new day writes today before logging,
		// so later calls that same day find equal dates and skip.
		if (DateTime.Now.Date != LastTimeDate)
		{
			LastTimeDate = DateTime.Now.Date;
			var goldNum = GameData.Coin;
			var goldUseNum = GameData.UseCoin;
			var param = new Dictionary<string, object>
			{
				{"getGold", goldNum}
			};
			// The coin count is passed both as the event's value to sum and as a parameter.
			FB.LogAppEvent("GoldNum", goldNum, param);
			var param2 = new Dictionary<string, object>
			{
				{"useGold", goldUseNum}
			};
			FB.LogAppEvent("UseGoldNum", goldUseNum, param2);
		}
	}

	public static void UPBackupGameTime()
	{
		// Overwrites rather than adds, so repeated calls keep only the latest span length. For
		// example, a start of 10 and a Time.time of 70 store 60.
		backupGameTime = Time.time - startGameTime;
	}

	public static void CheckBackupGameTime()
	{
		// Moves a pending snapshot into the cache and then clears it, so the same seconds cannot
		// be added twice. For example, a cache of 100 and a backup of 60 become a cache of 160 and
		// a backup of 0.
		if (backupGameTime != 0)
		{
			cacheGameTime += backupGameTime;
			backupGameTime = 0f;
		}
	}

	public static void UPCacheGameTime()
	{
		// Adds the live span to the cache and clears backupGameTime, because the snapshot covers
		// the same span and would otherwise be counted again by CheckBackupGameTime.
		cacheGameTime += (Time.time - startGameTime);
		backupGameTime = 0f;
	}


	public static void LogTimeEvent()
	{
		// IsUseRevive selects which event name carries the total; both paths use the same time
		// formula.
		if (IsUseRevive)
		{
			LogGameTimeReviveEvent();
		}
		else
		{
			LogGameTimeEvent();
		}

		// These resets come after the log call because the log methods read cacheGameTime; with
		// them, the next report starts from zero.
		cacheGameTime = 0f;
		IsUseRevive = false;
		backupGameTime = 0;
	}


	public static void LogGameTimeEvent()
	{
		// The total is the current span plus the cached seconds. For example, a start of 20, a
		// current time of 80 and a cache of 100 give 160.
		var time = Time.time - startGameTime + cacheGameTime;
		var param = new Dictionary<string, object>
		{
			{"time", time}
		};
		FB.LogAppEvent("GameTime", time, param);
	}

	public static void LogGameTimeReviveEvent()
	{
		// Same formula as LogGameTimeEvent; only the event name differs.
		var time = Time.time - startGameTime + cacheGameTime;
		var param = new Dictionary<string, object>
		{
			{"time", time}
		};
		FB.LogAppEvent("GameTimeRevive", time, param);
	}

	public static void LogGameOverEvent(int round)
	{
		var param = new Dictionary<string, object>
		{
			{"round", round}
		};
		FB.LogAppEvent("GameOver", round, param);
	}

	public static void LogGameSwitchEvent()
	{
		if (IsPalying)
			FB.LogAppEvent("GameSwitch");
	}

	public static void LogShowGuideEvent(int openTimes)
	{
		var param = new Dictionary<string, object>
		{
			{"openTimes", openTimes}
		};
		FB.LogAppEvent("ShowGuide", openTimes, param);
	}

	public static void LogGP5StarEvent(int openTimes)
	{
		var param = new Dictionary<string, object>
		{
			{"openTimes", openTimes}
		};
		FB.LogAppEvent("GP5Star", openTimes, param);
	}

	public static void LogReviveEvent(string name, float time, int round)
	{
		// Returns early when the SDK is not initialized. The caller supplies the event name, and
		// the value to sum is null, so only Time and Round are sent as parameters.
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Time", time},
			{"Round", round}
		};
		FB.LogAppEvent(name, null, param);
	}

	public static void LogShareClickEvent()
	{
		FB.LogAppEvent("ShareClick");
	}

	public static void LogTaskClickEvent()
	{
		FB.LogAppEvent("TaskClick");
	}

	public static void LogShopClickEvent()
	{
		FB.LogAppEvent("ShopClick");
	}


	public static void LogMainADSuccessEvent()
	{
		FB.LogAppEvent("MainADSuccess");
	}

	public static void LogMainADAvaiableEvent()
	{
		FB.LogAppEvent("MainADAvaiable");
	}

	public static void LogShopPropClickEvent()
	{
		FB.LogAppEvent("ShopPropClick");
	}

	public static void LogShopPropBuySuccessEvent()
	{
		FB.LogAppEvent("ShopPropBuySuccess");
	}

	public static void LogShopADClickEvent()
	{
		FB.LogAppEvent("ShopADClick");
	}

	public static void LogShopADSuccessEvent()
	{
		FB.LogAppEvent("ShopADSuccess");
	}

	public static void LogShopADAvailableEvent()
	{
		FB.LogAppEvent("ShopADAvailable");
	}

	public static void LogLauncher()
	{
		// Sends only once the SDK is initialized, unlike the neighbouring click and pause events,
		// which call the SDK directly.
		if (FB.IsInitialized)
			FB.LogAppEvent("Launcher");
	}

	public static void LogStartGame()
	{
		FB.LogAppEvent("StartGame");
	}

	public static void LogPause()
	{
		FB.LogAppEvent("Pause");
	}

	public static void LogDeathADClick()
	{
		FB.LogAppEvent("DeathADClick");
	}

	public static void LogDeathAdSuccess()
	{
		FB.LogAppEvent("DeathAdSuccess");
	}

	public static void LogDeathAdAvailable()
	{
		FB.LogAppEvent("DeathAdAvailable");
	}

	/// <summary>
	/// Set true when a revive is used. LogTimeEvent reads it to choose GameTimeRevive and then
	/// resets it to false.
	/// </summary>
	public static bool IsUseRevive = false;

	public static void LogReviveTimesEvent(bool isContinue = false)
	{
		// Revive counts above 4 are not reported, so the event names stop at SkinRevive_4.
		if (GameData.ReviveCount > 4)
			return;
		// The cast applies before the division, so minutes come from integer division. For
		// example, a GameTime of 185.7 becomes 185, and 185 / 60 gives 3. The skin name is looked
		// up by ballThemeIndex in ballInfoList.
		var param = new Dictionary<string, object>
		{
			{"time", (int) GameData.GameTime / 60},
			{"round", GameControl2.Instance.passRow / 10},
			{"skin", BallConfig.Instance.ballInfoList[GameControl2.Instance.ballThemeIndex].BallName}
		};
		List<string> tempPropNameList = new List<string>();
		// Each id in PropCtrl.idList is used as an index into propList to fetch a name. The names
		// go out as a string array under "items".
		for (int i = 0; i < PropCtrl.idList.Count; i++)
		{
			tempPropNameList.Add(PropConfig.Instance.propList[PropCtrl.idList[i]].PropName);
		}

		param.Add("items", tempPropNameList.ToArray());
		// isContinue selects the plain name or the "_ex" suffix. For example, a ReviveCount of 2
		// yields SkinRevive_2 or SkinRevive_2_ex, with the minute count as the value to sum.
		if (isContinue)
			FB.LogAppEvent($"SkinRevive_{GameData.ReviveCount}", (int) GameData.GameTime / 60, param);
		else
			FB.LogAppEvent($"SkinRevive_{GameData.ReviveCount}_ex", (int) GameData.GameTime / 60, param);
	}

	public static void LogTrySkinBeforePromoteEvent()
	{
		// Each method in this promote group returns early when the SDK is not initialized and
		// otherwise logs a bare event with no value or parameters.
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrySkinBeforePromote");
	}

	public static void LogBuySkinBeforePromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuySkinBeforePromote");
	}


	public static void LogTrySkinWhilePromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrySkinWhilePromote");
	}


	public static void LogBuySkinWhilePromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuySkinWhilePromote");
	}

	public static void LogLaserBallPromoteTotalEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("LaserBallPromoteTotal");
	}

	public static void LogGetPromoteLaserBallEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("GetPromoteLaserBall");
	}

	public static void LogTrialLaserBallPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrialLaserBallPromote");
	}

	public static void LogTrialLaserBallPromoteSucesssEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrialLaserBallPromoteSucesss");
	}

	public static void LogChooseLaserBallPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("ChooseLaserBallPromote");
	}

	public static void LogBuyLaserBallPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyLaserBallPromote");
	}

	public static void LogBuyLaserBallPromoteSucesssEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyLaserBallPromoteSucesss");
	}

	public static void LogTrialOtherSkinPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrialOtherSkinPromote");
	}

	public static void LogTrialOtherSkinPromoteSucesssEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrialOtherSkinPromoteSucesss");
	}

	public static void LogChooseOtherSkinPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("ChooseOtherSkinPromote");
	}

	public static void LogBuyOtherSkinPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyOtherSkinPromote");
	}

	public static void LogBuyOtherSkinPromoteSucesssEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyOtherSkinPromoteSucesss");
	}


	public static void LogTryItemBeforePromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TryItemBeforePromote");
	}

	public static void LogBuyItemBeforePromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyItemBeforePromote");
	}


	public static void LogTryItemWhilePromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TryItemWhilePromote");
	}


	public static void LogBuyItemWhilePromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyItemWhilePromote");
	}

	public static void LogBombPromoteTotalEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BombPromoteTotal");
	}

	public static void LogGetPromoteTheBombEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("GetPromoteTheBomb");
	}

	public static void LogTrialBombPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrialBombPromote");
	}

	public static void LogTrialBombPromoteSucesssEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrialBombPromoteSucesss");
	}

	public static void LogBuyBombPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyBombPromote");
	}

	public static void LogBuyBombPromoteSucesssEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyBombPromoteSucesss");
	}

	public static void LogTrialOtherItemPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrialOtherItemPromote");
	}

	public static void LogTrialOtherItemPromoteSucesssEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("TrialOtherItemPromoteSucesss");
	}

	public static void LogBuyOtherItemPromoteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyOtherItemPromote");
	}

	public static void LogBuyOtherItemPromoteSucesssEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("BuyOtherItemPromoteSucesss");
	}

	//每日特惠的统计事件
	public static void LogBuySkinDailyEvent(string skinName)
	{
		// The daily-offer methods attach the chosen skin or item name as their only parameter and
		// pass null as the value to sum.
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Skin", skinName}
		};
		FB.LogAppEvent("BuySkinDaily", null, param);
	}

	public static void LogBuySkinDailySuccessEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Skin", skinName}
		};
		FB.LogAppEvent("BuySkinDailySuccess", null, param);
	}

	public static void LogTrialSkinDailyEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Skin", skinName}
		};
		FB.LogAppEvent("TrialSkinDaily", null, param);
	}

	public static void LogTrialSkinDailySuccessEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Skin", skinName}
		};
		FB.LogAppEvent("TrialSkinDailySuccess", null, param);
	}


	public static void LogChooseSkinDailyEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Skin", skinName}
		};
		FB.LogAppEvent("ChooseSkinDaily", null, param);
	}


	public static void LogBuyItemDailyEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		// Although the parameter is named skinName, it is sent under the lowercase "item" key used
		// by this daily item group.
		var param = new Dictionary<string, object>
		{
			{"item", skinName}
		};
		FB.LogAppEvent("BuyItemDaily", null, param);
	}

	public static void LogBuyItemDailySuccessEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"item", skinName}
		};
		FB.LogAppEvent("BuyItemDailySuccess", null, param);
	}

	public static void LogTrialItemDailyEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"item", skinName}
		};
		FB.LogAppEvent("TrialItemDaily", null, param);
	}

	public static void LogTrialItemDailySuccessEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"item", skinName}
		};
		FB.LogAppEvent("TrialItemDailySuccess", null, param);
	}


	public static void LogBuy099DiamondDailyEvent()
	{
		Debug.Log(111111);
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("Buy0.99DiamondDaily");
	}

	public static void LogBuy099DiamondDailySuccessEvent()
	{
		Debug.Log(111111);
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("Buy0.99DiamondDailySuccess");
	}

	public static void LogBuy199DiamondDailyEvent()
	{
		// These price-tier events carry no parameters; the tier appears only in the event name
		// string.
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("Buy1.99DiamondDaily");
	}

	public static void LogBuy199DiamondDailySuccessEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("Buy1.99DiamondDailySuccess");
	}

	public static void LogBuy299DiamondDailyEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("Buy2.99DiamondDaily");
	}

	public static void LogBuy299DiamondDailySuccessEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("Buy2.99DiamondDailySuccess");
	}

	public static void LogTrySkinDaily20minEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Skin", skinName}
		};
		FB.LogAppEvent("TrySkinDaily20min", null, param);
	}

	public static void LogTrySkinDailySuccess20minEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Skin", skinName}
		};
		FB.LogAppEvent("TrySkinDailySuccess20min", null, param);
	}

	public static void LogTryItemDaily20minEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		// The 20min and 24hrs item events use a capitalised "Item" key, which is a different
		// parameter name from the lowercase "item" used above.
		var param = new Dictionary<string, object>
		{
			{"Item", skinName}
		};
		FB.LogAppEvent("TryItemDaily20min", null, param);
	}

	public static void LogTryItemDailySuccess20minEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Item", skinName}
		};
		FB.LogAppEvent("TryItemDailySuccess20min", null, param);
	}


	public static void LogTrySkinDaily24hrsEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		// Same pattern as the 20min group: an initialization guard, then the skin name under
		// "Skin".
		var param = new Dictionary<string, object>
		{
			{"Skin", skinName}
		};
		FB.LogAppEvent("TrySkinDaily24hrs", null, param);
	}

	public static void LogTrySkinDailySuccess24hrsEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Skin", skinName}
		};
		FB.LogAppEvent("TrySkinDailySuccess24hrs", null, param);
	}

	public static void LogTryItemDaily24hrsEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Item", skinName}
		};
		FB.LogAppEvent("TryItemDaily24hrs", null, param);
	}

	public static void LogTryItemDailySuccess24hrsEvent(string skinName)
	{
		if (!FB.IsInitialized)
			return;
		var param = new Dictionary<string, object>
		{
			{"Item", skinName}
		};
		FB.LogAppEvent("TryItemDailySuccess24hrs", null, param);
	}

	//游戏结束界面的统计事件
	public static void LogGameEndShareEvent()
	{
		// The game-end share and invite events follow the guarded, parameterless pattern used by
		// the promote group.
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("GameEndShare");
	}

	public static void LogGameEndShareSuccessEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("GameEndShareSuccess");
	}

	public static void LogGameEndInviteEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("GameEndInvite");
	}

	public static void LogGameEndInviteSuccessEvent()
	{
		if (!FB.IsInitialized)
			return;
		FB.LogAppEvent("GameEndInviteSuccess");
	}
}
