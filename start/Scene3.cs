// Build scene 3: Game 3, the job chat.
using Game3;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Engine.LoadScene runs this with its building flag set, so no component created here gets
    /// Awake until the method returns and every reference below has been wired.
    /// </summary>
    static void Game3Scene()
    {
        Build.Obj("EventSystem", null, Vector3.zero, typeof(EventSystem));
        Transform canvas = Build.Add<Canvas>("Canvas", null).transform;

        CSVImporter csv = Build.Importer<CSVImporter>("game3");
        Game3.TextManager texts = Build.Texts<Game3.TextManager>();
        Build.Obj("GameManager", null, Vector3.zero).AddComponent<GameManager>();
        UIManager ui = Build.Obj("UIManager", null, Vector3.zero).AddComponent<UIManager>();
        ChatManager chat = Build.Obj("ChatManager", null, Vector3.zero).AddComponent<ChatManager>();

        // The job screen: one clone of JobPrefab per row of the table, each with a place and an avatar.
        ui.JobChoosingScreen = Build.Panel("JobChoosingScreen", canvas, true);
        // There is one job per parsed row except one: if CsvParser2 returns 4 rows for the German
        // text, jobs is 3. The table needs at least one row, since a negative length would make
        // the array allocations below throw.
        int jobs = CsvParser2.Parse(csv.GermanTexts.text).Length - 1;
        ui.JobPositions = new Vector3[jobs];
        ui.AvatarImages = new Sprite[jobs];
        for (int i = 0; i < jobs; i++)
        {
            // Spaces the jobs 400 apart, centred on x = 0: for 3 jobs the x values are -400, 0 and
            // 400.
            ui.JobPositions[i] = new Vector3(400 * i - 200 * (jobs - 1), 0, 0);
            // Each avatar is a bare sprite that carries only a name, Avatar0 upward, so
            // AvatarImages and JobPositions share their indices.
            ui.AvatarImages[i] = new Sprite { name = "Avatar" + i };
        }
        ui.MainMenuButton = Build.Button("ShowMenuPrompt", canvas, ui.ShowMenuPrompt);
        ui.TimeText = Build.Text("TimeText", canvas);

        // The chat: title, avatar, the chat lines, the bubbles to drag and the zone to drop them in.
        ui.ChatView = Build.Panel("ChatView", canvas, false);
        Transform view = ui.ChatView.transform;
        ui.Title = Build.Text("Title", view);
        ui.ChatAvatar = Build.Add<Image>("ChatAvatar", view);
        chat.ChatParent = Build.UI("ChatParent", view);
        chat.DraggableParent = Build.UI("DraggableParent", view);
        // The bubbles start 300 below the view's centre and the drop zone sits 300 above it.
        chat.DraggableParent.transform.localPosition = new Vector3(0, -300, 0);
        DropZone zone = Build.Add<DropZone>("DropZone", view);
        zone.transform.localPosition = new Vector3(0, 300, 0);
        zone.Image = zone.gameObject.AddComponent<Image>();
        // The zone's box collider is 600 by 300 and centred on the zone.
        zone.Collider = zone.gameObject.AddComponent<BoxCollider2D>();
        zone.Collider.size = new Vector2(600, 300);

        ui.InfoDisplay = Build.Panel("InfoDisplay", canvas, false);
        ui.InfoTitle = Build.Text("InfoTitle", ui.InfoDisplay.transform);
        ui.InfoText = Build.Text("InfoText", ui.InfoDisplay.transform);
        ui.PointTextDisplay = Build.Panel("PointTextDisplay", canvas, false);
        ui.PointsText = Build.Text("PointsText", ui.PointTextDisplay.transform);
        ui.AusbildungDisplay = Build.Panel("AusbildungDisplay", canvas, false);
        texts.TheWayToThisProfession = Build.Text("TheWayToThisProfession", ui.AusbildungDisplay.transform);
        ui.AusbildungText = Build.Text("AusbildungText", ui.AusbildungDisplay.transform);
        // The button back to the job screen is a child of AusbildungDisplay, so it is shown and
        // hidden along with that panel.
        ui.JobMenuButton = Build.Button("ShowJobScreen", ui.AusbildungDisplay.transform, ui.ShowJobScreen);
        texts.BackToJobMenu = Build.Text("BackToJobMenu", ui.JobMenuButton.transform);

        ui.MenuPrompt = Build.MenuPrompt(canvas, ui.MainMenu, ui.CloseMenuPrompt);
        // The true argument lets the search find a button even while the prompt is inactive.
        // MenuYes is whichever Button comes first among its children.
        ui.MenuYes = ui.MenuPrompt.transform.GetComponentInChildren<Button>(true);
        Build.GameOver(ui, canvas, ui.MainMenu, "NextGame", ui.NextGame, "GameOverText", "GameOverTime", "GameOverPoints", "TimeBonus", "JobsPlayed", "CorrectPlaced", "WrongPlaced");

        // Prefabs: a job button, a bubble to drag, a chat line and an emoji; Fill gives them their parts.
        ui.JobPrefab = Build.UI("JobPrefab", null);
        ui.JobPrefab.AddComponent<JobScript>();
        Draggable bubble = Build.Add<Draggable>("DraggablePrefab", null);
        // One chained assignment sets the bubble's rect to 300 by 80 and gives its collider that
        // same size, so the two match.
        bubble.gameObject.AddComponent<BoxCollider2D>().size = ((RectTransform)bubble.transform).sizeDelta = new Vector2(300, 80);
        bubble.Image = bubble.gameObject.AddComponent<Image>();
        chat.DraggablePrefab = bubble.gameObject;
        Response response = Build.Add<Response>("ResponsePrefab", null);
        response.Image = response.gameObject.AddComponent<Image>();
        ((RectTransform)response.transform).sizeDelta = new Vector2(500, 100);
        chat.ResponsePrefab = response.gameObject;
        chat.EmojiPrefab = Build.Add<Image>("EmojiPrefab", null).gameObject;
        foreach (string emoji in new[] { "ThumbsUp", "Party" }) chat.ResponseEmojiCorrect.Add(new Sprite { name = emoji });
        foreach (string emoji in new[] { "ThumbsDown", "Confused" }) chat.ResponseEmojiWrong.Add(new Sprite { name = emoji });

        Build.Fill();
        // Fill has to come first, because MakePrefab only takes out the children an object has at
        // that moment. Each prefab and its children then leave the live scene, so Engine neither
        // awakes nor updates them.
        foreach (GameObject prefab in new[] { ui.JobPrefab, chat.DraggablePrefab, chat.ResponsePrefab, chat.EmojiPrefab }) Engine.MakePrefab(prefab);
    }
}
