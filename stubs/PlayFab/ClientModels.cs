// Stand-in for the PlayFab client SDK and its server: the request and result types of the client
// calls that the game makes.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public string AndroidDeviceId;
        public bool CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    /// <summary>
    /// Empty in this stub; the SDK's request can also name which statistics to fetch, so no such
    /// filter can be given here.
    /// </summary>
    public class GetPlayerStatisticsRequest
    {
    }

    public class GetPlayerStatisticsResult
    {
        /// <summary>
        /// Starts as an empty list here, while the SDK's field has no initializer.
        /// </summary>
        public List<StatisticValue> Statistics = new List<StatisticValue>();
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class GetLeaderboardRequest
    {
        public int? MaxResultsCount;
        public int StartPosition;
        public string StatisticName;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard = new List<PlayerLeaderboardEntry>();
    }

    public class PlayerLeaderboardEntry
    {
        public string DisplayName;
        public int StatValue;
        public int Position;
        public string PlayFabId;
    }

    public class WriteClientPlayerEventRequest
    {
        public Dictionary<string, object> Body;
        public string EventName;
        public DateTime? Timestamp;
    }

    public class WriteEventResponse
    {
        public string EventId;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsResult
    {
    }
}
