// Stand-in for the PlayFab client SDK and its server: an in-process server whose accounts the
// client calls read and write, answering synchronously through the callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public class PlayFabError
    {
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return "PlayFab error: " + ErrorMessage;
        }
    }

    public class PlayFabAccount
    {
        public string PlayFabId;
        public string DeviceId;
        public string DisplayName;
        public Dictionary<string, string> Data = new Dictionary<string, string>();
        public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        public List<WriteClientPlayerEventRequest> Events = new List<WriteClientPlayerEventRequest>();
    }

    /// <summary>The server's state, public so that tests can see and reset it.</summary>
    public static class PlayFabServer
    {
        public static List<PlayFabAccount> Accounts = new List<PlayFabAccount>();
        public static PlayFabAccount LoggedIn;

        public static void Reset()
        {
            Accounts.Clear();
            LoggedIn = null;
        }
    }

    public static class PlayFabClientAPI
    {
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(PlayFabSettings.TitleId))
            {
                Fail(errorCallback, "PlayFabSettings.TitleId must be set before logging in.");
                return;
            }
            PlayFabAccount account = PlayFabServer.Accounts.FirstOrDefault(a => a.DeviceId == request.AndroidDeviceId);
            if (account == null && !request.CreateAccount)
            {
                Fail(errorCallback, "No account exists for device id " + request.AndroidDeviceId + ".");
                return;
            }
            if (account == null)
            {
                // Accounts get sequential ids, the count plus one written as 16 hex digits (the
                // third account gets 0000000000000003), where the real service assigns its own
                // ids.
                account = new PlayFabAccount { PlayFabId = (PlayFabServer.Accounts.Count + 1).ToString("X16"), DeviceId = request.AndroidDeviceId };
                PlayFabServer.Accounts.Add(account);
            }
            PlayFabServer.LoggedIn = account;
            // The callback runs at once, inside the call, whereas the real SDK sends a web request
            // and calls back later.
            resultCallback?.Invoke(new LoginResult { PlayFabId = account.PlayFabId });
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, account => new GetPlayerStatisticsResult
            {
                Statistics = account.Statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList()
            });
        }

        /// <summary>The accounts with the statistic, highest value first; Position is the 0-based rank.</summary>
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Without MaxResultsCount this stub returns every matching account, while the real
            // service returns 10 entries by default and no more than 100.
            Answer(resultCallback, errorCallback, account => new GetLeaderboardResult
            {
                Leaderboard = PlayFabServer.Accounts
                    .Where(a => request.StatisticName != null && a.Statistics.ContainsKey(request.StatisticName))
                    .OrderByDescending(a => a.Statistics[request.StatisticName])
                    .Select((a, i) => new PlayerLeaderboardEntry { DisplayName = a.DisplayName, StatValue = a.Statistics[request.StatisticName], Position = i, PlayFabId = a.PlayFabId })
                    .Skip(request.StartPosition)
                    .Take(request.MaxResultsCount ?? int.MaxValue)
                    .ToList()
            });
        }

        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, account =>
            {
                account.Events.Add(request);
                return new WriteEventResponse { EventId = account.PlayFabId + "-" + account.Events.Count };
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, account =>
            {
                // Any name is accepted here, without the real service's length limit of 3 to 25
                // characters and its uniqueness check.
                account.DisplayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = account.DisplayName };
            });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, account =>
            {
                foreach (KeyValuePair<string, string> entry in request.Data ?? new Dictionary<string, string>())
                {
                    account.Data[entry.Key] = entry.Value;
                }
                return new UpdateUserDataResult();
            });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, account =>
            {
                foreach (StatisticUpdate update in request.Statistics ?? new List<StatisticUpdate>())
                {
                    account.Statistics[update.StatisticName] = update.Value;
                }
                return new UpdatePlayerStatisticsResult();
            });
        }

        /// <summary>Runs a call for the logged-in account, or answers with an error if there is none.</summary>
        static void Answer<T>(Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<PlayFabAccount, T> call)
        {
            if (PlayFabServer.LoggedIn == null)
            {
                Fail(errorCallback, "The player must be logged in before calling this method.");
                return;
            }
            T result = call(PlayFabServer.LoggedIn);
            resultCallback?.Invoke(result);
        }

        static void Fail(Action<PlayFabError> errorCallback, string message)
        {
            errorCallback?.Invoke(new PlayFabError { ErrorMessage = message });
        }
    }
}
