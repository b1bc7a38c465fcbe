// Build scene 2: Game 2, the supply chain cards on the table under the AR camera.
using System;
using Game2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game2Scene()
    {
        Build.Obj("EventSystem", null, Vector3.zero, typeof(EventSystem));
        GameObject arCamera = Build.Obj("ARCamera", null, new Vector3(0, 1, -1), typeof(Camera), typeof(Vuforia.VuforiaBehaviour));
        arCamera.tag = "MainCamera";
        arCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        Transform canvas = Build.Add<Canvas>("Canvas", null).transform;

        Build.Importer<Game2.CSVImporter>("game2");
        Game2.TextManager texts = Build.Texts<Game2.TextManager>();
        GameManager game = Build.Obj("GameManager", null, Vector3.zero).AddComponent<GameManager>();
        game.Materials = new[] { new Material { name = "White" }, new Material { name = "Green" }, new Material { name = "Yellow" }, new Material { name = "Red" } };
        Build.Obj("ActionTracking", null, Vector3.zero).AddComponent<ActionTracking>().cardlayer = LayerMask.GetMask("Card");
        UIManager ui = Build.Obj("UIManager", canvas, Vector3.zero).AddComponent<UIManager>();
        ui.MainCanvas = canvas.GetComponent<Canvas>();

        // The intro: three info panels coming in from the right, then the chosen chain's description.
        ui.IntroAvatar = Build.Panel("IntroAvatar", canvas, false);
        Transform intro = ui.IntroAvatar.transform;
        ui.IntroPanels = new RectTransform[3];
        for (int i = 0; i < 3; i++)
        {
            ui.IntroPanels[i] = (RectTransform)Build.UI("IntroPanels", intro).transform;
            ui.IntroPanels[i].anchoredPosition3D = new Vector3(1500, 0, 0);
            Build.Add<IntroInfoTextGame2>("IntroInfoTextGame2", ui.IntroPanels[i]).TextNum = i + 1;
        }
        ui.PreviousButton = Build.Button("PreviousIntroPanel", intro, ui.PreviousIntroPanel).gameObject;
        ui.NextButton = Build.Button("NextIntroPanel", intro, ui.NextIntroPanel).gameObject;
        ui.IntroGameDescription = (RectTransform)Build.UI("IntroGameDescription", intro).transform;
        ui.IntroGameDescription.anchoredPosition3D = new Vector3(1500, 0, 0);
        ui.IntroGameDescrText = Build.Text("IntroGameDescrText", ui.IntroGameDescription);
        texts.StartGameButton = Build.Text("StartGameButton", Build.Button("StartGame", ui.IntroGameDescription, ui.StartGame).transform);
        ui.ChainChoosingScreen = Build.Panel("ChainChoosingScreen", canvas, false);
        ui.IntroPositions = new[] { new Vector3(-500, 0, 0), Vector3.zero, new Vector3(500, 0, 0) };

        // The game's view, opened by StartGame: time, points, tips, the task list and the reset.
        ui.IntroPanel = Build.Panel("IntroPanel", canvas, false);
        Transform hud = ui.IntroPanel.transform;
        ui.TimeCounter = Build.Text("TimeCounter", hud);
        ui.PlayerPoints = Build.Text("PlayerPoints", hud);
        ui.AvatarTween = Build.Panel("AvatarTween", hud, false);
        Transform tips = ui.AvatarTween.transform;
        ui.CurrentStepNumber = Build.Text("CurrentStepNumber", tips);
        ui.CurrentStepDescription = Build.Text("CurrentStepDescription", tips);
        Build.Button("GetPreviousStepDescription", tips, ui.GetPreviousStepDescription);
        Build.Button("GetNextStepDescription", tips, ui.GetNextStepDescription);
        Build.Button("HideTips", tips, ui.HideTips);
        ui.TipsButton = Build.Panel("TipsButton", hud, false);
        texts.HintsButton = Build.Text("HintsButton", Build.Button("ShowTips", ui.TipsButton.transform, ui.ShowTips).transform);
        ui.TaskScrollView = (RectTransform)Build.UI("TaskScrollView", hud).transform;
        ui.TaskDisplayParent = Build.UI("TaskDisplayParent", ui.TaskScrollView);
        ui.ExpandViewButton = Build.Button("ExpandViewButton", hud, null);
        ui.CollapseViewButton = Build.Button("CollapseViewButton", hud, null);
        ui.LastStep = Build.UI("LastStep", hud);
        ui.LastStepNumber = Build.Text("LastStepNumber", ui.LastStep.transform);
        ui.LastStepName = Build.Text("LastStepName", ui.LastStep.transform);
        Build.Button("ResetChain", hud, ui.ResetChain);

        // Back to the menu, asked first.
        Build.Add<BackToMenuButton>("BackToMenuButton", Build.Button("ShowMenuPrompt", canvas, ui.ShowMenuPrompt).transform);
        ui.MenuPrompt = Build.MenuPrompt(canvas, ui.MainMenu, ui.CloseMenuPrompt);

        // The summary at the end.
        Build.GameOver(ui, canvas, ui.MainMenu, "NextLevel", ui.NextLevel, "GameOverText", "GameOverPoints", "GameOverTime", "CorrectPlaced", "WrongPlaced", "DifficultyPoints", "GameOverBonus");

        // The points that fly in for each placed card; UIManager hides the original.
        ResultAnimation result = Build.Add<ResultAnimation>("ResultObject", canvas);
        result.BlendSpeed = 1;
        result.MovementSpeed = 5;
        ui.ResultObject = result.gameObject;

        // The real-world cards, one of each type, lying apart on the table.
        foreach (Constants.CardType type in Enum.GetValues(typeof(Constants.CardType)))
        {
            Card card = Build.Obj(type.ToString(), null, new Vector3(0.3f * (int)type, 0, 0)).AddComponent<Card>();
            card.tag = "Card";
            card.gameObject.layer = LayerMask.NameToLayer("Card");
            card.CardType = type;
            card.Collider = card.gameObject.AddComponent<BoxCollider>();
            card.Collider.size = new Vector3(0.1f, 0.02f, 0.15f);
            card.SelectedMesh = Build.Obj("SelectedMesh", card.transform, Vector3.zero, typeof(MeshRenderer));
        }

        // Prefabs: a step of the task list (its texts shown with its visuals) and a chain's button.
        TaskDisplay task = Build.Add<TaskDisplay>("TaskPrefab", null);
        task.Visuals = Build.UI("Visuals", task.transform);
        task.TaskNumber = Build.Text("TaskNumber", task.Visuals.transform);
        task.TaskName = Build.Text("TaskName", task.Visuals.transform);
        game.TaskPrefab = task.gameObject;
        game.ChainIntroPrefab = Build.Add<ChainScript>("ChainIntroPrefab", null).gameObject;

        Build.Fill();
        Engine.MakePrefab(game.TaskPrefab);
        Engine.MakePrefab(game.ChainIntroPrefab);
    }
}
