// Plain stand-in for the PlayFab client SDK (PlayFab): the game's server, kept in memory for the run (cleared on Host.Reset);
// no PlayFab title can be reached here. Callbacks are called synchronously, before the call returns.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public enum PlayFabErrorCode { InvalidParams, AccountNotFound, NotAuthenticated }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public override string ToString() => Error + ": " + ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        sealed class Player
        {
            public string Id, Token, DisplayName, AvatarUrl;
            public readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
            public int Stat(string name) => Stats.TryGetValue(name ?? "", out var v) ? v : 0;
        }

        static readonly Dictionary<string, Player> players = new Dictionary<string, Player>(); // by PlayFabId, in sign-up order
        static readonly Dictionary<string, string> idOfToken = new Dictionary<string, string>();
        static Player current;

        static PlayFabClientAPI() { Host.Resetting += Reset; }

        static void Reset()
        {
            players.Clear();
            idOfToken.Clear();
            current = null;
        }

        static Player NewPlayer(string token)
        {
            var p = new Player { Id = (0xA000 + players.Count + 1).ToString("X"), Token = token };
            players[p.Id] = p;
            if (token != null) idOfToken[token] = p.Id;
            return p;
        }

        /// <summary>
        /// TEST ONLY, not part of the PlayFab SDK: adds another player (not logged in) with a display name, avatar and one
        /// statistic, e.g. a Facebook friend of the signed-in user. Returns its PlayFabId.
        /// </summary>
        public static string AddPlayerForTest(string displayName, string avatarUrl, string statisticName, int value)
        {
            var p = NewPlayer(null);
            p.DisplayName = displayName;
            p.AvatarUrl = avatarUrl;
            if (statisticName != null) p.Stats[statisticName] = value;
            return p.Id;
        }

        public static bool IsClientLoggedIn() => current != null;

        static void Fail(Action<PlayFabError> onError, PlayFabErrorCode code, string message) =>
            onError?.Invoke(new PlayFabError { Error = code, ErrorMessage = message });

        static bool LoggedIn(Action<PlayFabError> onError)
        {
            if (current == null) Fail(onError, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
            return current != null;
        }

        /// <summary>Signs in the player of that Facebook access token, creating it if CreateAccount is true.</summary>
        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string token = request?.AccessToken;
            if (string.IsNullOrEmpty(token)) { Fail(errorCallback, PlayFabErrorCode.InvalidParams, "AccessToken is empty"); return; }
            // The token is only looked up in memory, never checked with Facebook as the real
            // service does, and TitleId is ignored.
            bool created = !idOfToken.TryGetValue(token, out var id);
            if (created && request.CreateAccount != true)
            {
                Fail(errorCallback, PlayFabErrorCode.AccountNotFound, "No player is linked to this Facebook account");
                return;
            }
            current = created ? NewPlayer(token) : players[id];
            Debug.Log("PlayFab: logged in " + current.Id + (created ? " (new account)" : ""));
            resultCallback?.Invoke(new LoginResult { PlayFabId = current.Id });
        }

        /// <summary>Each update replaces the stored value of that statistic.</summary>
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            if (request?.Statistics == null || request.Statistics.Any(s => string.IsNullOrEmpty(s?.StatisticName)))
            {
                Fail(errorCallback, PlayFabErrorCode.InvalidParams, "Statistics need a StatisticName");
                return;
            }
            // The real service applies the aggregation set up for each statistic and rejects
            // client updates unless the title allows them; here the last value always wins.
            foreach (var s in request.Statistics) current.Stats[s.StatisticName] = s.Value;
            resultCallback?.Invoke(new UpdatePlayerStatisticsResult());
        }

        /// <summary>Only statistics the player has come back.</summary>
        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            var names = request?.StatisticNames ?? current.Stats.Keys.ToList();
            // Entries keep the order of the requested names and skip names the player lacks;
            // unlike the real StatisticValue, these carry no StatisticName, so that order is the
            // only link back.
            var stats = names.Where(n => n != null && current.Stats.ContainsKey(n))
                .Select(n => new StatisticValue { Value = current.Stats[n] }).ToList();
            resultCallback?.Invoke(new GetPlayerStatisticsResult { Statistics = stats });
        }

        /// <summary>The players among `who` that have the statistic (plus `always`, at 0 if it has none), best first.</summary>
        static List<PlayerLeaderboardEntry> Board(string stat, IEnumerable<Player> who, Player always, PlayerProfileViewConstraints c) =>
            who.Where(p => p == always || p.Stats.ContainsKey(stat ?? ""))
                .OrderByDescending(p => p.Stat(stat))
                .Select((p, i) => new PlayerLeaderboardEntry
                {
                    PlayFabId = p.Id,
                    DisplayName = p.DisplayName,
                    StatValue = p.Stat(stat),
                    Position = i,
                    Profile = c == null ? null : new PlayerProfileModel
                    {
                        AvatarUrl = c.ShowAvatarUrl ? p.AvatarUrl : null,
                    },
                }).ToList();

        /// <summary>
        /// MaxResultsCount defaults to 100 here with no upper bound, where the real calls default
        /// to 10 and allow at most 100.
        /// </summary>
        static List<PlayerLeaderboardEntry> Page(List<PlayerLeaderboardEntry> board, GetLeaderboardRequest r) =>
            board.Skip(Math.Max(0, r.StartPosition)).Take(r.MaxResultsCount ?? 100).ToList();

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            var board = Board(request.StatisticName, players.Values, null, request.ProfileConstraints);
            resultCallback?.Invoke(new GetLeaderboardResult { Leaderboard = Page(board, request) });
        }

        /// <summary>The logged-in player and the players whose display names are the Facebook friends of its token's user.</summary>
        public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request, Action<GetFriendLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            var friends = Facebook.Unity.FB.FriendsOfToken(current.Token) ?? new string[0];
            // The real friend leaderboard finds friends through linked accounts, not by matching
            // display names.
            var who = players.Values.Where(p => p == current || (p.DisplayName != null && friends.Contains(p.DisplayName)));
            var board = Board(request.StatisticName, who, current, request.ProfileConstraints);
            resultCallback?.Invoke(new GetFriendLeaderboardResult { Leaderboard = Page(board, request) });
        }

        /// <summary>Up to MaxResultsCount (default 10) entries of the whole board with the player near the middle.</summary>
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            if (!players.TryGetValue(request.PlayFabId ?? current.Id, out var target))
            {
                Fail(errorCallback, PlayFabErrorCode.AccountNotFound, "No player " + request.PlayFabId);
                return;
            }
            var board = Board(request.StatisticName, players.Values, target, request.ProfileConstraints);
            int max = Math.Max(1, request.MaxResultsCount ?? 10);
            int at = board.FindIndex(e => e.PlayFabId == target.Id);
            int start = Math.Max(0, Math.Min(at - max / 2, board.Count - max));
            resultCallback?.Invoke(new GetLeaderboardAroundPlayerResult { Leaderboard = board.Skip(start).Take(max).ToList() });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            // Only an empty name is refused; the real service also enforces a length range and
            // uniqueness within the title.
            if (string.IsNullOrEmpty(request?.DisplayName)) { Fail(errorCallback, PlayFabErrorCode.InvalidParams, "DisplayName is empty"); return; }
            current.DisplayName = request.DisplayName;
            resultCallback?.Invoke(new UpdateUserTitleDisplayNameResult());
        }

        public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            // A missing ImageUrl clears the avatar here, where the real call requires one.
            current.AvatarUrl = request?.ImageUrl;
            resultCallback?.Invoke(new EmptyResponse());
        }
    }
}
