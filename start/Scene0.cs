// Build scene 0: the main menu, with GlobalControl and its settings.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainMenuScene()
    {
        GlobalControl global = Build.Obj("GlobalControl", null, Vector3.zero).AddComponent<GlobalControl>();
        Build.Set(global, "persistent", true);
        global.CurrentLanguageType = Constants.LanguageType.German;
        global.Game1 = new GlobalControl.GameData { TimeLimit = 600, ContainerLimit = 4, PointsCorrect = 2000, PointsPossible = 1000, PointsWrong = 0, PointsBonusTime = 100 };
        global.Game2 = new GlobalControl.GameData { TimeLimit = 600, PointsCorrect = 100, PointsWrong = 50, PointsBonusTime = 100, PointsBonusEasyDifficulty = 100, PointsBonusMediumDifficulty = 200, PointsBonusHighDifficulty = 300 };
        global.Game3 = new GlobalControl.GameData { TimeLimit = 600, PointsCorrect = 100, PointsWrong = 50, PointsBonusTime = 100 };

        Build.Obj("EventSystem", null, Vector3.zero, typeof(EventSystem));
        Build.Obj("MainCamera", null, new Vector3(0, 0, -10), typeof(Camera)).tag = "MainCamera";
        Transform canvas = Build.Add<Canvas>("Canvas", null).transform;
        Build.Obj("Background", null, new Vector3(0, 0, 5)).AddComponent<ScrollTexture>();

        MainMenu menu = Build.Obj("MainMenu", null, Vector3.zero).AddComponent<MainMenu>();
        TextManagerMainMenu texts = Build.Texts<TextManagerMainMenu>();

        menu.TitleText = Build.Panel("TitleText", canvas, true);
        texts.SubTitle = Build.Text("SubTitle", menu.TitleText.transform);
        texts.NewGame_Button = Build.Text("NewGame_Button", Build.Button("NewGame", canvas, menu.NewGame).transform);
        texts.EndGame_Button = Build.Text("EndGame_Button", Build.Button("QuitGame", canvas, menu.QuitGame).transform);
        menu.EnglishButton = Build.Button("EnglishButton", canvas, null);
        menu.GermanButton = Build.Button("GermanButton", canvas, null);
        menu.GameOverText = Build.Text("GameOverText", canvas);

        menu.NameInput = Build.Add<TMPro.TMP_InputField>("NameInput", canvas);
        menu.SchultypInput = Build.Add<TMPro.TMP_InputField>("SchultypInput", canvas);
        menu.SchulstufeInput = Build.Add<TMPro.TMP_InputField>("SchulstufeInput", canvas);
        menu.LandInput = Build.Add<TMPro.TMP_InputField>("LandInput", canvas);
        menu.PlayerDataInputReady = Build.Button("PlayerDataInputReady", canvas, null);

        // Each game's panel: title, description, start button, its disabled marker and progress.
        EasyTween[] tweeners = new EasyTween[3];
        Button[] buttons = new Button[3];
        GameObject[] disabled = new GameObject[3];
        TMPro.TextMeshProUGUI[] points = new TMPro.TextMeshProUGUI[3], times = new TMPro.TextMeshProUGUI[3];
        UnityEngine.Events.UnityAction[] loads = { menu.LoadGame1, menu.LoadGame2, menu.LoadGame3 };
        for (int i = 0; i < 3; i++)
        {
            string game = "Game" + (i + 1);
            tweeners[i] = Build.Panel(game + "Tweener", canvas, true);
            Transform panel = tweeners[i].transform;
            Build.Add<GameTitleText>(game + "Title", panel).GameType = (Constants.GameType)i;
            Build.Add<GameDescriptionText>(game + "Description", panel).GameType = (Constants.GameType)i;
            buttons[i] = Build.Button(game + "Button", panel, loads[i]);
            disabled[i] = Build.UI(game + "Disabled", panel);
            points[i] = Build.Text(game + "Points", panel);
            times[i] = Build.Text(game + "Time", panel);
        }
        menu.Game1Tweener = tweeners[0];
        menu.Game2Tweener = tweeners[1];
        menu.Game3Tweener = tweeners[2];
        menu.Game1Button = buttons[0];
        menu.Game2Button = buttons[1];
        menu.Game3Button = buttons[2];
        menu.Game1Disabled = disabled[0];
        menu.Game2Disabled = disabled[1];
        menu.Game3Disabled = disabled[2];
        menu.Game1Points = points[0];
        menu.Game2Points = points[1];
        menu.Game3Points = points[2];
        menu.Game1Time = times[0];
        menu.Game2Time = times[1];
        menu.Game3Time = times[2];

        menu.ImpressumHolder = Build.Panel("ImpressumHolder", canvas, true);
        Build.Button("ShowImpressum", menu.ImpressumHolder.transform, menu.ShowImpressum);
        menu.Impressum = Build.Panel("Impressum", canvas, false);
        Build.Button("CloseImpressum", menu.Impressum.transform, menu.CloseImpressum);

        Build.Button("ShowLeaderboard", canvas, menu.ShowLeaderboard);
        menu.Leaderboard = Build.Panel("Leaderboard", canvas, false);
        LeaderboardManager leaderboard = Build.Obj("LeaderboardManager", null, Vector3.zero).AddComponent<LeaderboardManager>();
        leaderboard.OrderText = Build.Text("OrderText", menu.Leaderboard.transform);
        leaderboard.NamesText = Build.Text("NamesText", menu.Leaderboard.transform);
        leaderboard.ScoreText = Build.Text("ScoreText", menu.Leaderboard.transform);
        leaderboard.CurrentScore = Build.Text("CurrentScore", menu.Leaderboard.transform);
        Build.Button("CloseLeaderboard", menu.Leaderboard.transform, menu.CloseLeaderboard);

        Build.Fill();
    }
}
