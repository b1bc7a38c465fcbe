/*
 * Holds player data and per-game scores and timers for the three games. Update adds frame time to
 * GlobalTime and recomputes TotalPoints from the three games' Points each frame. UpdatePoints adds
 * to one game and raises the PointsUpdated event that PointsText listens to. Start also sets
 * continuous autofocus when Vuforia starts or resumes, and clears PlayerPrefs on a new day.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

public class GlobalControl : AManager<GlobalControl>
{
    [Header("Player Data")]
    public string TeamName;
    public string SchulTyp;
    public string SchulStufe;
    public string Land;
    public int TotalPoints;
    public float GlobalTime;


    [Header("Game Data")]
    public GameData Game1;
    public GameData Game2;
    public GameData Game3;

    [Header("Analytics Data")]
    public int TimesFailed;
    public Constants.LanguageType CurrentLanguageType;

    [System.Serializable]
    public struct GameData
    {
        public int Points;
        public float TimePlayed;
        public float TimeLimit;
        public int ContainerLimit;
        public int ContainersPlaced;

        public int PointsCorrect;
        public int PointsPossible;
        public int PointsWrong;

        public int PointsBonusTime;
        public int PointsBonusHighDifficulty;
        public int PointsBonusMediumDifficulty;
        public int PointsBonusEasyDifficulty;
        public bool GameFinished;

    }

    // Use this for initialization
    void Start()
    {
        VuforiaARController vuforia = VuforiaARController.Instance;
        vuforia.RegisterVuforiaStartedCallback(OnVuforiaStarted);
        vuforia.RegisterOnPauseCallback(OnPaused);

        var day = System.DateTime.Today.DayOfYear;

        // The default 0 never equals a DayOfYear (1 to 366), so the first run wipes; the same day
        // of the year a year later matches and does not.
        if (PlayerPrefs.GetInt("day", 0) != day)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("day", day);
        }
        GameEventManager.StartListening("ChooseEnglish", ChooseEnglish);
        GameEventManager.StartListening("ChooseGerman", ChooseGerman);
    }

    public void ChooseGerman()
    {
        CurrentLanguageType = Constants.LanguageType.German;
    }
    public void ChooseEnglish()
    {
        CurrentLanguageType = Constants.LanguageType.English;
    }

    private void OnVuforiaStarted()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    private void OnPaused(bool paused)
    {
        if (!paused) // resumed
        {
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }
    }

    /// <summary>
    /// Resets scores, times and finished flags; limits and bonus settings are kept, and only Game1
    /// also resets ContainersPlaced.
    /// </summary>
    public void NewGame()
    {
        GlobalTime = 0;
        TotalPoints = 0;

        Game1.Points = 0;
        Game1.ContainersPlaced = 0;
        Game1.TimePlayed = 0;
        Game1.GameFinished = false;

        Game2.Points = 0;
        Game2.TimePlayed = 0;
        Game2.GameFinished = false;

        Game3.Points = 0;
        Game3.TimePlayed = 0;
        Game3.GameFinished = false;
    }

    public void UpdatePoints(Constants.GameType type, int points)
    {
        switch (type)
        {
            case Constants.GameType.Game1:
                Game1.Points += points;
                break;
            case Constants.GameType.Game2:
                Game2.Points += points;
                break;
            case Constants.GameType.Game3:
                Game3.Points += points;
                break;
            default:
                break;
        }
        // Raised even for an unmatched type, when no points were added.
        GameEventManager.TriggerEvent("PointsUpdated");
    }

    void Update()
    {
        GlobalTime += Time.deltaTime;
        TotalPoints = (Game1.Points + Game2.Points + Game3.Points);
    }
}
