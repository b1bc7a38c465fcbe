/*
 * Tests that drive the main menu in process through the Play helpers, typing into fields, clicking
 * buttons and waiting, then check what the menu wrote into the GlobalControl singleton, the
 * accounts on the in-process PlayFab server and the texts on screen. Each test begins with
 * Play.Start, so it starts from a fresh device, server and main menu and no state carries over
 * from other tests.
 */
using System.IO;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Read through on each use rather than kept in a field, so a test always sees the instance
    /// that is current after its own Play.Start.
    /// </summary>
    static GlobalControl Global
    {
        get { return GlobalControl.Instance; }
    }

    /// <summary>
    /// Gives the first server account whose display name matches. Tests pass its result to
    /// Assert.NotNull to check that an account was created at all.
    /// </summary>
    static PlayFabAccount Team(string name)
    {
        return PlayFabServer.Accounts.Find(a => a.DisplayName == name);
    }

    [Fact]
    public void TeamDataIsStoredAndReadyLogsInAndRecordsTheStatsEveryTenSeconds()
    {
        Play.Start();
        Play.Do("type NameInput Die Adler", "type SchultypInput Gymnasium", "type SchulstufeInput 8", "type LandInput Bayern", "click PlayerDataInputReady");
        Assert.Equal(new[] { "Die Adler", "Gymnasium", "8", "Bayern" }, new[] { Global.TeamName, Global.SchulTyp, Global.SchulStufe, Global.Land });
        PlayFabAccount account = Team("Die Adler");
        // The device id is the team name, a space and the device's unique identifier, so one
        // device can hold an account for each team name.
        Assert.Equal("Die Adler " + SystemInfo.deviceUniqueIdentifier, account.DeviceId);
        Assert.Equal("Gymnasium", account.Data["SchulTyp"]);
        Assert.Equal("8", account.Data["SchulStufe"]);
        Assert.Equal("Bayern", account.Data["Land"]);
        Assert.Equal(0, account.Statistics["Total_Points"]);

        // Worked example: 1500 points and 62.6 seconds played. After 9 seconds nothing has been
        // recorded yet. After 10.1 seconds the points appear in both the total and the game 1
        // statistic, and the time is rounded to 63.
        Global.Game1.Points = 1500;
        Global.Game1.TimePlayed = 62.6f;
        Play.Do("wait 9");
        Assert.Equal(0, account.Statistics["Total_Points"]);
        Play.Do("wait 1.1");
        Assert.Equal(1500, account.Statistics["Total_Points"]);
        Assert.Equal(1500, account.Statistics["Game_1_Points"]);
        Assert.Equal(63, account.Statistics["Game_1_Time"]);
    }

    [Fact]
    public void ANameOfOneCharacterBecomesAnUnknownTeam()
    {
        Play.Start();
        Play.Do("type NameInput A", "click PlayerDataInputReady");
        // A name of one character is replaced by "Unknown Team" followed by digits, and an account
        // is still created under that name.
        Assert.Matches("^Unknown Team [0-9]+$", Global.TeamName);
        Assert.NotNull(Team(Global.TeamName));
    }

    [Fact]
    public void LanguageButtonsSwitchTheMenuAndTheGamesLoadedAfterwards()
    {
        Play.Start();
        Assert.Equal("Das Logistik-Spiel", Play.Text("SubTitle"));
        // The leaderboard is opened first so that its score label can be checked for the language
        // switch as well.
        Play.Do("click ShowLeaderboard", "click EnglishButton");
        Assert.Equal("The Logistics Game", Play.Text("SubTitle"));
        Assert.Equal("New Game", Play.Text("NewGame_Button"));
        Assert.Equal("End Game", Play.Text("EndGame_Button"));
        Assert.Equal("Crane Game", Play.Text("Game1Title"));
        Assert.Equal("Put the cards of a supply chain in the right order.", Play.Text("Game2Description"));
        Assert.StartsWith("Points: ", Play.Text("CurrentScore"));
        // The button of the language in use is disabled, and the other language's button stays
        // clickable.
        Assert.False(Play.Get<UnityEngine.UI.Button>("EnglishButton").interactable);
        Assert.True(Play.Get<UnityEngine.UI.Button>("GermanButton").interactable);

        // Games loaded after the switch use English too. Game 3's job title is the cell in row 1,
        // column 1 of the English CSV, with each comma shown as a line break.
        Play.Do("click Game3Button", "wait 1.5");
        string[][] table = CsvParser2.Parse(File.ReadAllText(Path.Combine(Build.DataDir, "game3_en.csv")));
        Assert.Equal(table[1][1].Replace(",", "\n"), Play.Text("JobTitle"));
        Assert.Equal(Build.Language("en").BackToJobMenu, Play.Text("BackToJobMenu"));
    }

    [Fact]
    public void ImprintOpensAndCloses()
    {
        Play.Start();
        Assert.False(Play.Shown("Impressum"));
        Play.Do("click ShowImpressum");
        Assert.True(Play.Shown("Impressum"));
        Play.Do("click CloseImpressum");
        Assert.False(Play.Shown("Impressum"));
    }

    [Fact]
    public void LeaderboardListsTheTopTenTeamsByTotalPoints()
    {
        Play.Start();
        PlayFabSettings.TitleId = "other devices";
        // Creates Team 1 to Team 11 with totals of 100 to 1100. Die Adler's total of 1050 ranks
        // second, behind 1100 and ahead of 1000. Only ten rows are listed, so the list ends at
        // Team 3 (300), and Team 2 and Team 1 are left out.
        for (int i = 1; i <= 11; i++)
        {
            PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = "device " + i, CreateAccount = true }, null, null);
            PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = "Team " + i }, null, null);
            PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new System.Collections.Generic.List<StatisticUpdate> { new StatisticUpdate { StatisticName = "Total_Points", Value = i * 100 } } }, null, null);
        }
        Global.Game2.Points = 1050;
        Play.Do("type NameInput Die Adler", "click PlayerDataInputReady", "click ShowLeaderboard");

        Assert.True(Play.Shown("Leaderboard"));
        Assert.Equal("1.\n2.\n3.\n4.\n5.\n6.\n7.\n8.\n9.\n10.\n", Play.Text("OrderText"));
        Assert.StartsWith("Team 11\nDie Adler\nTeam 10\n", Play.Text("NamesText"));
        Assert.StartsWith("1100\n1050\n1000\n", Play.Text("ScoreText"));
        Assert.EndsWith("Team 3\n", Play.Text("NamesText"));
        // The current-score label is still German and shows the team's own total.
        Assert.Equal("Punkte: 1050", Play.Text("CurrentScore"));
        Play.Do("click CloseLeaderboard");
        Assert.False(Play.Shown("Leaderboard"));
    }

    [Fact]
    public void LeaderboardBeforeALoginPrintsTheServersErrorAndStaysBlank()
    {
        Play.Start();
        // Do gives back what was printed to the console. The server's login error is expected
        // there.
        string printed = Play.Do("click ShowLeaderboard");
        Assert.Contains("logged in", printed);
        Assert.Equal("", Play.Text("NamesText"));
        Assert.Equal("", Play.Text("OrderText"));
    }

    [Fact]
    public void GameButtonHidesTheMenuAndLoadsTheGameASecondLaterAndTheMenuKeepsTheTeam()
    {
        Play.Start();
        Play.Do("type NameInput Die Adler", "click PlayerDataInputReady", "click Game2Button");
        Assert.False(Play.Shown("Game1Tweener"));
        // The menu is still loaded 0.9 seconds after the click. By 1.1 seconds the game 2 scene
        // has replaced it.
        Play.Do("wait 0.9");
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        Play.Do("wait 0.2");
        Assert.Null(Object.FindObjectOfType<MainMenu>());
        Assert.NotNull(Object.FindObjectOfType<Game2.GameManager>());

        Global.Game2.Points = 700;
        Global.Game2.GameFinished = true;
        // Going back to the menu keeps the team name and the points. Game 2 is now finished, so
        // its button is disabled and its disabled marker is shown, while game 1 stays playable.
        Play.Do("click ShowMenuPrompt", "click Yes", "wait 0.1");
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        Assert.Equal("Die Adler", Global.TeamName);
        Assert.Equal(700, Global.Game2.Points);
        Assert.False(Play.Get<UnityEngine.UI.Button>("Game2Button").interactable);
        Assert.True(Play.Shown("Game2Disabled"));
        Assert.True(Play.Get<UnityEngine.UI.Button>("Game1Button").interactable);
        Assert.False(Play.Shown("Game1Disabled"));
    }

    [Fact]
    public void ProgressShowsPointsAndTimesAndTheAllDoneMessageStopsTheRecording()
    {
        Play.Start();
        Play.Do("type NameInput Die Adler", "click PlayerDataInputReady");
        Global.Game1.Points = 4000;
        Global.Game1.TimePlayed = 125;
        Global.Game1.GameFinished = true;
        Global.Game2.GameFinished = true;
        Play.Do("wait 0.1");
        Assert.Equal("4000", Play.Text("Game1Points"));
        // 125 seconds are shown as minutes and seconds, "02:05".
        Assert.Equal("02:05", Play.Text("Game1Time"));
        // With two of the three games finished, the message still asks for all three.
        Assert.StartsWith("Du musst alle drei Spiele", Play.Text("GameOverText"));

        Global.Game3.GameFinished = true;
        Play.Do("wait 0.1");
        Assert.StartsWith("Gut geschafft", Play.Text("GameOverText"));
        Global.Game3.Points = 500;
        // Once all three games are finished, points added later are not sent, even after a full
        // 10-second period.
        Play.Do("wait 11");
        Assert.Equal(0, Team("Die Adler").Statistics["Total_Points"]);
    }

    [Fact]
    public void NewGameResetsTheProgressAndEnablesTheGames()
    {
        Play.Start();
        // NewGame clears points, placed containers, time and finished flags, but ContainerLimit
        // keeps its value of 4.
        Global.Game1 = new GlobalControl.GameData { Points = 3000, TimePlayed = 80, ContainersPlaced = 4, GameFinished = true, ContainerLimit = 4 };
        Global.Game3.GameFinished = true;
        Play.Do("wait 0.1");
        Assert.False(Play.Get<UnityEngine.UI.Button>("Game1Button").interactable);
        Play.Do("click NewGame");
        Assert.Equal(0, Global.Game1.Points);
        Assert.Equal(0, Global.Game1.ContainersPlaced);
        Assert.Equal(0, Global.Game1.TimePlayed);
        Assert.False(Global.Game1.GameFinished || Global.Game3.GameFinished);
        Assert.Equal(4, Global.Game1.ContainerLimit);
        Assert.True(Play.Get<UnityEngine.UI.Button>("Game1Button").interactable);
        Assert.True(Play.Get<UnityEngine.UI.Button>("Game3Button").interactable);
    }

    [Fact]
    public void QuitGameEndsTheProgram()
    {
        Play.Start();
        Play.Do("click QuitGame");
        // The quit button sets Application.HasQuit, which the test reads instead of a real exit.
        Assert.True(Application.HasQuit);
    }
}
