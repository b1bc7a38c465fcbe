// Build scene 1: Game 1, the crane in the port on the AR target: containers, vehicles, crane and UI.
using Game1;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game1Scene()
    {
        Build.Obj("EventSystem", null, Vector3.zero, typeof(EventSystem));
        GameObject camera = Build.Obj("ARCamera", null, new Vector3(0, 1, -0.7f), typeof(Camera), typeof(Vuforia.VuforiaBehaviour));
        camera.tag = "MainCamera";
        camera.transform.localRotation = Quaternion.Euler(55, 0, 0);
        camera.GetComponent<Camera>().orthographicSize = 1.5f;

        Build.Importer<CSVImporter>("game1");
        Game1.TextManager texts = Build.Texts<Game1.TextManager>();

        // The image target holds the play area: container places, ground, crane, vehicles, water.
        GameObject target = Build.Obj("Game1_Target", null, Vector3.zero, typeof(Vuforia.TrackableBehaviour), typeof(Vuforia.DefaultTrackableEventHandlerGame1));
        target.tag = "MainTarget";
        target.GetComponent<Vuforia.TrackableBehaviour>().TrackableName = "Game1_Target";
        Transform area = target.transform;
        ItemManager items = Build.Obj("ItemManager", null, Vector3.zero).AddComponent<ItemManager>();
        for (int i = 0; i < 4; i++) items.ItemPositions.Add(Build.Obj("ItemPositions", area, new Vector3(-0.75f + 0.5f * i, 0, 0.35f)));
        GameObject ground = Build.Obj("MovementPlane", area, new Vector3(0, -0.1f, 0), typeof(BoxCollider));
        ground.tag = "MovementPlane";
        ground.GetComponent<BoxCollider>().size = new Vector3(3, 0.02f, 2);

        CraneControl crane = Build.Obj("Crane", area, new Vector3(0, 0.5f, 0), typeof(BoxCollider)).AddComponent<CraneControl>();
        crane.tag = "Crane";
        crane.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        crane.SpeedFactor = 50;
        crane.Speed = 0.02f;
        crane.RotationSpeed = 10;
        crane.MainBody = Build.Obj("MainBody", crane.transform, Vector3.zero);
        crane.CraneHead = Build.Obj("CraneHead", crane.MainBody.transform, Vector3.zero);
        crane.HeadTop = Build.Obj("HeadTop", crane.CraneHead.transform, new Vector3(0, 0.2f, 0));
        crane.HeadHook = Build.Obj("HeadHook", crane.CraneHead.transform, new Vector3(0, -0.3f, 0));
        crane.PickupMarker = Build.Obj("PickupMarker", crane.transform, new Vector3(0, -0.55f, 0), typeof(MeshRenderer));

        // Each vehicle: its body (DropLocation.Parent) and the drop point named as the table names it.
        string[] points = { "LKW", "Schiff", "Zug" }, vehicles = { "Truck", "Ship", "Train" };
        DropLocation.LocationType[] types = { DropLocation.LocationType.Truck, DropLocation.LocationType.Ship, DropLocation.LocationType.Train };
        for (int i = 0; i < 3; i++)
        {
            Transform vehicle = Build.Obj(vehicles[i], area, new Vector3(-0.6f + 0.6f * i, 0, -0.35f)).transform;
            GameObject spot = Build.Obj(points[i], vehicle, Vector3.zero, typeof(BoxCollider));
            spot.tag = "DropPoint";
            spot.layer = LayerMask.NameToLayer("Interactable");
            spot.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 0.25f);
            DropLocation drop = spot.AddComponent<DropLocation>();
            drop.CurrentType = types[i];
            drop.Parent = vehicle;
            drop.DropPositions = new GameObject[i == 0 ? 1 : 3];
            for (int j = 0; j < drop.DropPositions.Length; j++) drop.DropPositions[j] = Build.Obj("DropPositions", spot.transform, new Vector3(0.12f * j, 0.1f, 0));
        }
        GameObject water = Build.Obj("Water", area, new Vector3(0, -0.09f, -0.35f), typeof(MeshFilter));
        water.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(-1, 0, 1), new Vector3(1, 0, 1) } };
        water.AddComponent<WaterScript>();

        GameManager game = Build.Obj("GameManager", null, Vector3.zero).AddComponent<GameManager>();
        game.Game1_Target = target;
        game.Camera = camera;
        game.Crane = crane.gameObject;
        Build.Obj("FingerTracking", null, Vector3.zero).AddComponent<FingerTracking>();

        // The UI: the HUD, the controls, then each panel with its texts and buttons.
        UIManager ui = Build.Obj("UIManager", null, Vector3.zero).AddComponent<UIManager>();
        Transform canvas = Build.Add<Canvas>("Canvas", null).transform;
        Build.Add<TimeText>("TimeText", canvas);
        Build.Add<PointsText>("PointsText", canvas);
        Build.Button("ShowMenuPrompt", canvas, ui.ShowMenuPrompt);
        ui.ToggleTouch = Build.Add<Toggle>("ToggleTouch", canvas);
        ui.ToggleTouch.onValueChanged.AddListener(crane.ToggleTouch);
        ui.LiftButton = Build.Button("LiftButton", canvas, crane.TryLift).gameObject;
        texts.Lift = Build.Text("Lift", ui.LiftButton.transform);
        ui.DropButton = Build.Button("DropButton", canvas, crane.DropItem).gameObject;
        texts.Unload = Build.Text("Unload", ui.DropButton.transform);
        ui.MovementStick = Build.UI("MovementStick", canvas);
        texts.MoveCrane = Build.Text("MoveCrane", ui.MovementStick.transform);
        ui.RotationStick = Build.UI("RotationStick", canvas);
        texts.RotateCrane = Build.Text("RotateCrane", ui.RotationStick.transform);

        Build.Button("CloseItemText", Game1Panel(ui, "ItemTextTween", canvas, false, "TitleText", "StartPortText", "TargetPortText", "WeightText", "DistanceText", "InfoShortText"), ui.CloseItemText);
        Build.Button("CloseAvatarText", Game1Panel(ui, "AvatarTextTween", canvas, false, "InfoAvatarText"), ui.CloseAvatarText);
        texts.ShowLastShipment = Build.Text("ShowLastShipment", Build.Button("ShowLastItem", Game1Panel(ui, "PreviousTextButton", canvas, false), ui.ShowLastItem).transform);
        Build.Button("CloseResulText", Game1Panel(ui, "ResultTextTween", canvas, false, "ResultPointsText", "ResultDescriptionText"), ui.CloseResulText);
        Transform vehicleText = Game1Panel(ui, "VehicleTextTween", canvas, false, "VehicleTitle", "VehicleDescription", "VehiclePluses", "VehicleMinuses");
        ui.VehicleIcon = Build.Add<Image>("VehicleIcon", vehicleText);
        Build.Add<PlusesText>("PlusesText", vehicleText);
        Build.Button("CloseVehicleText", vehicleText, ui.CloseVehicleText);

        // The intro: four slides, the last three presenting road, waterway and rail.
        Transform intro = Game1Panel(ui, "IntroPanel", canvas, true);
        Game1Panel(ui, "IntroAvatar", intro, false);
        ui.IntroPanels = new RectTransform[4];
        Constants.VehicleType[] kinds = { Constants.VehicleType.Road, Constants.VehicleType.Waterway, Constants.VehicleType.Rail };
        for (int i = 0; i < 4; i++)
        {
            ui.IntroPanels[i] = (RectTransform)Build.UI("IntroPanels", intro).transform;
            ui.IntroPanels[i].anchoredPosition3D = new Vector3(1500, 0, 0);
            if (i == 0) continue;
            Build.Add<VehicleTitleText>("VehicleTitleText", ui.IntroPanels[i]).MyType = kinds[i - 1];
            Build.Add<VehicleDescriptionText>("VehicleDescriptionText", ui.IntroPanels[i]).MyType = kinds[i - 1];
            Build.Add<PlusesText>("PlusesText", ui.IntroPanels[i]);
            Build.Add<VehiclePlusesText>("VehiclePlusesText", ui.IntroPanels[i]).MyType = kinds[i - 1];
            Build.Add<VehicleMinusesText>("VehicleMinusesText", ui.IntroPanels[i]).MyType = kinds[i - 1];
        }
        Build.Button("NextIntroPanel", intro, ui.NextIntroPanel);
        ui.PreviousButton = Build.Button("PreviousIntroPanel", intro, ui.PreviousIntroPanel).gameObject;
        Build.Add<SkipButton>("SkipButton", Build.Button("StartGame", intro, ui.StartGame).transform);

        ui.MenuPrompt = Build.MenuPrompt(canvas, ui.MainMenu, ui.CloseMenuPrompt);
        Build.GameOver(ui, canvas, ui.MainMenu, "NextGame", ui.NextGame, "GameOverText", "GameOverPoints", "GameOverBonus", "GameOverTime", "WrongContainers", "PossibleContainers", "CorrectContainers");

        // The container prefab: its models are named after some of the table's titles.
        GameObject prefab = Build.Obj("ItemPrefab", null, Vector3.zero, typeof(ItemType), typeof(ItemMovement), typeof(BoxCollider));
        prefab.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.2f);
        ItemType item = prefab.GetComponent<ItemType>();
        item.Models = System.Array.ConvertAll(new[] { "Autos", "Bananen", "Holz" }, title => Build.Obj(title, prefab.transform, Vector3.zero));
        items.ItemPrefab = prefab;

        Build.Fill();
        // Set while playing, not in the scene.
        item.Representation = item.startingAnchor = crane.CurrentItem = crane.CurrentDropPoint = null;
        Engine.MakePrefab(prefab);
    }

    /// <summary>A UIManager panel with its texts, each named after its field.</summary>
    static Transform Game1Panel(UIManager ui, string name, Transform parent, bool open, params string[] texts)
    {
        EasyTween panel = Build.Panel(name, parent, open);
        Build.Set(ui, name, panel);
        foreach (string text in texts) Build.Set(ui, text, Build.Text(text, panel.transform));
        return panel.transform;
    }
}
