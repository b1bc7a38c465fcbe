/*
 * Sends this player's data and statistics to PlayFab and fetches a leaderboard for display. The
 * menu calls SetPlayer once the player has entered their data. That logs in with a device ID
 * prefixed by the team name and retries every 10 seconds on failure. A successful login sets the
 * display name, writes three user-data entries and starts an upload of eight statistics every 10
 * seconds, until StopRecordingData cancels it. GetStats asks for the top ten of the Total_Points
 * statistic and passes the result to LeaderboardManager. Every request reports failures to one
 * handler, which only prints the message.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class AnalyticsManager : AManager<AnalyticsManager>
{
    /// <summary>
    /// Set to true by MainMenu after it starts the login, and to false on a new game; nothing in
    /// this class reads it.
    /// </summary>
    public bool PlayfabStarted;

	// Use this for initialization
	void Start ()
	{
	}

    public void TestEvent()
    {
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        // Team data goes to the player's data under the action's name; numbers go to the
        // statistic named after the label, e.g. "Total Points" becomes "Total_Points".
        if (eventCategory == "User Data")
        {
            // In this branch the value parameter is ignored, so callers pass 1 just to fill it.
            PlayFab.ClientModels.UpdateUserDataRequest request = new PlayFab.ClientModels.UpdateUserDataRequest()
            {
                Data = new Dictionary<string, string>() { { eventAction, eventLabel } }
            };

            PlayFab.PlayFabClientAPI.UpdateUserData(request, PlayerDataSaved, OnPlayFabError);
        }
        else
        {
            // The cast to int is unchecked by default, so a long beyond the int range keeps only
            // its low 32 bits.
            PlayFab.ClientModels.UpdatePlayerStatisticsRequest request = new PlayFab.ClientModels.UpdatePlayerStatisticsRequest()
            {
                Statistics = new List<StatisticUpdate>() { new StatisticUpdate() { StatisticName = eventLabel.Replace(" ", "_"), Value = (int)value } }
            };

            PlayFab.PlayFabClientAPI.UpdatePlayerStatistics(request, StatsUpdated, OnPlayFabError);
        }
    }

    public void InvokeRepeatingRecordStats()
    {
        // The method is found by its name string, so renaming RecordStats breaks this without a
        // compile error. The first run has no delay, and later runs follow every 10 seconds. Each
        // call adds another schedule.
        InvokeRepeating("RecordStats", 0, 10);
    }

    public void StopRecordingData()
    {
        // Cancels every pending RecordStats invoke on this component, however many schedules were
        // added.
        CancelInvoke("RecordStats");
    }

    public void RecordStats()
    {
        SetPlayerStats();
    }

    public void GetStats()
    {
        GetLeaderboard();
    }

    #region Playfab
    
    #region Playfab Event Calls
    
    void GetPlayerStats()
    {
        PlayFab.ClientModels.GetPlayerStatisticsRequest request = new PlayFab.ClientModels.GetPlayerStatisticsRequest();

        PlayFab.PlayFabClientAPI.GetPlayerStatistics(request, OnReceivedStatistics, OnPlayFabError);
    }

    void GetLeaderboard()
    {
        // Top ten entries from the first rank of Total_Points, which is the name LogEvent derives
        // from "Total Points".
        PlayFab.ClientModels.GetLeaderboardRequest request = new PlayFab.ClientModels.GetLeaderboardRequest()
        {
            MaxResultsCount = 10,
            StartPosition = 0,
            StatisticName = "Total_Points"
        };

        PlayFab.PlayFabClientAPI.GetLeaderboard(request, OnLeaderboardRequest, OnPlayFabError);
    }

    public void SetEvent(string eventType, string eventTitle, int eventValue)
    {
        // The body keys are fixed, and only the title and value vary. The timestamp is the
        // device's local time.
        PlayFab.ClientModels.WriteClientPlayerEventRequest request = new PlayFab.ClientModels.WriteClientPlayerEventRequest()
        {
            Body = new Dictionary<string, object>() { { "TestTitle", eventTitle }, { "TestValue", eventValue } },
            EventName = eventType,
            Timestamp = DateTime.Now

        };

        PlayFab.PlayFabClientAPI.WritePlayerEvent(request, OnWriteClientPlayerEvent, OnPlayFabError);
    }

    public void SetPlayer()
    {
        // The title ID must be set before the login call, because that request is sent to this
        // title.
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";

        // The team name is part of the device ID, so the same device with a different team name
        // logs into a different account. CreateAccount makes one when none exists.
        PlayFab.ClientModels.LoginWithAndroidDeviceIDRequest request = new PlayFab.ClientModels.LoginWithAndroidDeviceIDRequest()
        {
            AndroidDeviceId = GlobalControl.Instance.TeamName + " " +  SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true
        };

        PlayFab.PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnLoginFailure);
    }

    void SetPlayerName()
    {
        PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest request = new PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest()
        {
            DisplayName = GlobalControl.Instance.TeamName
        };

        PlayFab.PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnUserTitleDisplayNameRequest, OnPlayFabError);
    }

    void SetPlayerData()
    {
        // Each entry is its own UpdateUserData request, and the responses can arrive in any order.
        LogEvent("User Data", "SchulTyp", GlobalControl.Instance.SchulTyp, 1);
        LogEvent("User Data", "SchulStufe", GlobalControl.Instance.SchulStufe, 1);
        LogEvent("User Data", "Land", GlobalControl.Instance.Land, 1);
    }

    void SetPlayerStats()
    {
        // Every tick sends eight separate statistic updates, built from GlobalControl's current
        // values.
        LogEvent("Points", "PointsUpdated", "Total Points", GlobalControl.Instance.TotalPoints);
        LogEvent("Points", "PointsUpdated", "Game 1 Points", GlobalControl.Instance.Game1.Points);
        LogEvent("Points", "PointsUpdated", "Game 2 Points", GlobalControl.Instance.Game2.Points);
        LogEvent("Points", "PointsUpdated", "Game 3 Points", GlobalControl.Instance.Game3.Points);

        // RoundToInt rounds to the nearest whole number, with halves going to even: 12.6 becomes
        // 13 and 12.5 becomes 12.
        LogEvent("Time", "TimeUpdated", "Total Time", Mathf.RoundToInt(GlobalControl.Instance.GlobalTime));
        LogEvent("Time", "TimeUpdated", "Game 1 Time", Mathf.RoundToInt(GlobalControl.Instance.Game1.TimePlayed));
        LogEvent("Time", "TimeUpdated", "Game 2 Time", Mathf.RoundToInt(GlobalControl.Instance.Game2.TimePlayed));
        LogEvent("Time", "TimeUpdated", "Game 3 Time", Mathf.RoundToInt(GlobalControl.Instance.Game3.TimePlayed));

    }

  


    #endregion

    #region PlayFab Callbacks

    void OnLeaderboardRequest(GetLeaderboardResult result)
    {
        print("OnLeaderBoardRequest...");

        // Hands the whole result over, and LeaderboardManager rebuilds its columns from it.
        LeaderboardManager.Instance.UpdateLeaderboard(result);
    }

    void OnReceivedStatistics(GetPlayerStatisticsResult result)
    {
        print("OnReceivedStatistics... ");
        foreach (var eachStat in result.Statistics)
        {
            print(eachStat.StatisticName + " " + eachStat.Value);
        }
    }

    void OnLoginSuccess(LoginResult result)
    {
        print("Login Success " + result.PlayFabId);
        
        // These steps need a logged-in session, so they start only here. The name is set first,
        // then the data, then the repeating stats upload.
        SetPlayerName();

        SetPlayerData();
        
        InvokeRepeatingRecordStats();
    }

    /// <summary>
    /// Every failure starts a new login attempt 10 seconds later, so attempts repeat until one succeeds.
    /// </summary>
    void OnLoginFailure(PlayFabError error)
    {
        print("Login Error " + error.GenerateErrorReport());
        // Calls SetPlayer by name, which also sets the title ID again and rebuilds the device ID
        // from the current team name.
        Invoke("SetPlayer", 10);
    }

    void OnUserTitleDisplayNameRequest(UpdateUserTitleDisplayNameResult result)
    {
        print("Display Name Changed " + result.DisplayName);
    }

    void OnWriteClientPlayerEvent(WriteEventResponse result)
    {
        print("OnWriteClientPlayerEvent");
    }

    void PlayerDataSaved(UpdateUserDataResult result)
    {
        print("Player Data Saved");
    }

    void StatsUpdated(UpdatePlayerStatisticsResult result)
    {
        print("Stats Updated Success");
    }


    /// <summary>
    /// Failed data and statistic requests are only printed, not retried; the next RecordStats tick
    /// sends fresh values anyway.
    /// </summary>
    void OnPlayFabError(PlayFabError error)
    {
        print(error.ErrorMessage);
    }

    #endregion

    #endregion
}
