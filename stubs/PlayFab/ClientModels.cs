// Plain stand-in for the PlayFab client SDK's request and result models (PlayFab.ClientModels): only the fields the game
// sets or reads; no PlayFab title can be reached here.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithFacebookRequest
    {
        public string AccessToken;
        public bool? CreateAccount;
        public string TitleId;
    }

    public class LoginResult { public string PlayFabId; }

    public class PlayerProfileViewConstraints { public bool ShowAvatarUrl; public bool ShowDisplayName; }

    public class PlayerProfileModel
    {
        public string AvatarUrl;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
        /// <summary>Place on the board, counted from 0.</summary>
        public int Position;
        /// <summary>Set when the request had ProfileConstraints.</summary>
        public PlayerProfileModel Profile;
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetFriendLeaderboardRequest : GetLeaderboardRequest { }

    public class GetLeaderboardAroundPlayerRequest
    {
        /// <summary>Null means the logged-in player.</summary>
        public string PlayFabId;
        public string StatisticName;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetFriendLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetLeaderboardAroundPlayerResult { public List<PlayerLeaderboardEntry> Leaderboard; }

    public class StatisticUpdate { public string StatisticName; public int Value; }

    public class StatisticValue { public int Value; }

    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult { }

    public class GetPlayerStatisticsRequest
    {
        /// <summary>Null means all of the player's statistics.</summary>
        public List<string> StatisticNames;
    }

    public class GetPlayerStatisticsResult { public List<StatisticValue> Statistics; }

    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { }

    public class UpdateAvatarUrlRequest { public string ImageUrl; }
    public class EmptyResponse { }
}
