/*
 * Keeps one static friend leaderboard shared by every caller. It fills that leaderboard from
 * SocialUtil and updates the player's own entry from GameData.MaxScore. A fetch first gets the
 * player's name, then the friends' scores, then FindSelf sets selfIndex and frontScore by matching
 * names. A separate request reconciles the stored score with the local best. ShowFriendLeaderboard
 * relies on that earlier fetch to know where the player sits.
 */
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友排行榜类
/// </summary>
public class LeaderboardController 
{
	#region 单例接口
	private static LeaderboardController instance;
	/// <summary>
	/// Creates the object on first access. Every shown member is static, so the instance holds no
	/// state of its own.
	/// </summary>
	public static LeaderboardController Instance 
	{
		get 
		{
			if (instance == null) 
			{
				instance = new LeaderboardController();
			}
			return instance;
		}
	}
	#endregion

	/// <summary>
	/// 自己登录后展示排行榜
	/// </summary>
	public static void ShowFriendLeaderboard(FriendLeaderboardView leaderboardView) 
	{
		if (friendLeaderboardList != null && friendLeaderboardList.Count > 0)
		{
			// preIndex is the player's position as recorded by the last FindSelf.
			int preIndex = selfIndex;
			int nextIndex = -1;
			for (int i = 0; i < friendLeaderboardList.Count; i++)
			{
				// Records the first entry scoring below the local best. For example, with scores
				// [90,70,50], the player at index 2 and a MaxScore of 80, nextIndex becomes 1.
				if (nextIndex == -1 && GameData.MaxScore > friendLeaderboardList[i].StatValue)
				{
					nextIndex = i;
				}
				// The scan stops at the player's own entry, so only entries above it can set
				// nextIndex.
				if (friendLeaderboardList[i].DisplayName.Equals(selfName))
				{
					friendLeaderboardList[i].StatValue = GameData.MaxScore;
					break;
				}
			}
			// Animates a move only when the player's rank changes. Otherwise the list is simply
			// redrawn.
			if (nextIndex != -1 && preIndex != nextIndex)
			{
				leaderboardView.MoveCell(friendLeaderboardList, preIndex, nextIndex);
			}
			else
			{
				leaderboardView.ShowView(friendLeaderboardList, selfIndex);
			}
			SocialUtil.UpdateScore(GameData.MaxScore, null);
		}
		else
		{
			// With no fetched entries, a local "me" row holding the best score is shown as the
			// only entry.
			PlayerLeaderboardEntry entry = new PlayerLeaderboardEntry();
			entry.DisplayName = "me";
			entry.StatValue = GameData.MaxScore;
			friendLeaderboardList.Add(entry);
			selfIndex = friendLeaderboardList.Count - 1;
			leaderboardView.ShowView(friendLeaderboardList, selfIndex);
		}
	}

	/// <summary>
	/// 1.获取自己的分数并更新，2.获取好友排行名单，更新分数
	/// </summary>
	public static void GetFriendLeaderboardAfterLogin(FriendLeaderboardView leaderboardView) 
	{
		// Resets the shared state so indices from an earlier fetch are not reused.
		friendLeaderboardList.Clear();
		frontScore = -1;
		selfIndex = -1;
		// Friends are fetched only after the name arrives, because FindSelf matches entries by
		// name.
		SocialUtil.GetSelfInfo((name) =>
		{
			selfName = name;
			SocialUtil.GetFriendsScores((entries) => 
			{
				if (entries != null)
				{
					friendLeaderboardList = entries;
					FindSelf();
					leaderboardView.ShowView(entries, selfIndex);
				}
			});
		}, (error) =>
		{ });
		// Runs alongside the name request, so the two callbacks may finish in either order.
		SocialUtil.GetSelfScore((isSuccess,score) =>
		{
			if (isSuccess)
			{
				// A lower score on the server is overwritten by the local best. Otherwise the
				// local value takes the server's score.
				if (score < GameData.MaxScore)
				{
					SocialUtil.UpdateScore(GameData.MaxScore, updateSuccess=>
					{ });
				}
				else
					GameData.MaxScore = score;
			}
			else
			{
				Debug.LogError("get self score error!");
			}
		});
	}

	/// <summary>
	/// 1.获取自己的分数并更新，2.获取好友排行名单，更新分数
	/// </summary>
	public static void GetFriendLeaderboard()
	{
		friendLeaderboardList.Clear();
		frontScore = -1;
		selfIndex = -1;
		// Does nothing unless Facebook is logged in, and it never refreshes a view.
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			SocialUtil.GetSelfInfo((name) =>
			{
				selfName = name;
				SocialUtil.GetFriendsScores((entries) =>
				{
					if (entries != null)
					{
						friendLeaderboardList = entries;
						FindSelf();
					}
				});
			}, (error) =>
			{ });
			SocialUtil.GetSelfScore((isSuccess, score) =>
			{
				if (isSuccess)
				{
					if (score < GameData.MaxScore)
					{
						SocialUtil.UpdateScore(GameData.MaxScore, updateSuccess =>
						{ });
					}
					else
						GameData.MaxScore = score;
				}
				else
				{
					Debug.LogError("get self score error!");
				}
			});
		}
	}

	/// <summary>
	/// Sets frontScore to the score of the entry just above the player. If the player is first or
	/// not found, the values stay -1.
	/// </summary>
	private static void FindSelf()
	{
		if (friendLeaderboardList == null)
			return;
		for (int i = 0; i < friendLeaderboardList.Count; i++) 
		{
			if (friendLeaderboardList[i].DisplayName.Equals(selfName))
			{
				if (i != 0)
					frontScore = friendLeaderboardList[i - 1].StatValue;
				selfIndex = i;
				break;
			}
		}
	}

	#region events
	private static System.Action<string> onFetchSocialProfileName;
	private static System.Action<bool, int> onCompletedSocialProfileScore;
	private static System.Action<string> onLoginSocialError;
	private static System.Action<string> onFetchSocialFriendsProfileNameError;

	private static System.Action<bool, int> onCompletedSelfScore;
	private static System.Action<bool> onUpdateSelfScore;
	private static System.Action<List<PlayerLeaderboardEntry>> onFetchFriendsScores;
	private static System.Action<bool> onClearFriendsScores;
	#endregion

	public static List<PlayerLeaderboardEntry> friendLeaderboardList = new List<PlayerLeaderboardEntry>();
	private static string selfName = string.Empty;
	private static int frontScore = -1;
	/// <summary>
	/// A value of -1 means the player has not been located in the list.
	/// </summary>
	private static int selfIndex = -1;
}
