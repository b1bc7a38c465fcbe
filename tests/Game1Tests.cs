/*
 * Plays Game 1 through the test harness. Each test calls Play.Start, drives the game with command
 * strings passed to Play.Do (clicks, taps, joystick axes, keys, typing and waits) and then checks
 * scene objects, shown texts and the shared data on GlobalControl.Instance. Helpers start the game
 * past its intro, drive the crane by joystick to a point, and carry a container to a drop location
 * by lifting and dropping it. Because the data lives on GlobalControl, a value such as
 * ContainerLimit can be set after Play.Start and before the game starts.
 */
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Game1;
using PlayFab;
using UnityEngine;
using Xunit;

public class Game1Tests
{
    static GlobalControl.GameData Game1Data => GlobalControl.Instance.Game1;
    /// <summary>
    /// Reads the shown text of each named object in order, so the result lines up with an array of
    /// expected strings.
    /// </summary>
    static string[] Texts(params string[] names) => names.Select(n => Play.Text(n)).ToArray();
    static CraneControl Crane => Play.Get<CraneControl>("Crane");
    static Languages Language => Play.Get<Game1.TextManager>("TextManager").Language;
    /// <summary>
    /// Ordered as Engine.Objects lists them; tests rely on items[n] being the object tapped as
    /// ItemPrefab(Clone) n+1.
    /// </summary>
    static ItemType[] Items() => Engine.Objects.Select(o => o.GetComponent<ItemType>()).Where(i => i != null).ToArray();
    /// <summary>
    /// A container's Id indexes the importer's ItemList, giving the row it came from.
    /// </summary>
    static CSVImporter.Item Row(ItemType item) => Play.Get<CSVImporter>("CSVImporter").ItemList[item.Id];

    /// <summary>Menu input, then Game 1 with its intro skipped.</summary>
    static void StartGame1(params string[] menu)
    {
        Play.Start();
        Play.Do(menu);
        // The two-second wait gives the game time to come up before StartGame is clicked.
        Play.Do("click Game1Button", "wait 2", "click StartGame");
    }

    /// <summary>Drives the crane over a point by joystick, each axis for 26 frames.</summary>
    static void DriveTo(Vector3 point)
    {
        // The 50/26 factor assumes the crane covers axis/50 units per frame, so holding an axis of
        // d*50/26 for 26 frames moves it by d. For 0.5 units, the axis is about 0.96.
        Vector3 d = (point - Crane.transform.position) * 50 / 26;
        // Each axis is zeroed before the next one is set, so x is driven fully before z; the y
        // difference is never used.
        Play.Do(string.Create(CultureInfo.InvariantCulture, $"axis Horizontal {d.x}"), "wait 0.5", "axis Horizontal 0", string.Create(CultureInfo.InvariantCulture, $"axis Vertical {d.z}"), "wait 0.5", "axis Vertical 0");
    }

    static void Carry(ItemType item, string dropPoint)
    {
        DriveTo(item.transform.position);
        // The waits after Lift and Drop let each action finish before the next move or check.
        Play.Do("click LiftButton", "wait 1.5");
        DriveTo(Play.Get<DropLocation>(dropPoint).transform.position);
        Play.Do("click DropButton", "wait 2");
    }

    [Fact]
    public void IntroStepsThroughItsPanelsThenTheClockRuns()
    {
        Play.Start();
        Play.Do("click Game1Button", "wait 2");
        Assert.False(Play.Shown("PreviousIntroPanel"));
        Play.Do("click NextIntroPanel", "wait 1");
        Assert.True(Play.Shown("PreviousIntroPanel"));
        // After Next, panel 2 sits at the anchored origin; after Previous, panel 1 is back there
        // and there is no earlier panel to go to.
        Assert.Equal(Vector3.zero, Play.Get<RectTransform>("IntroPanels", 2).anchoredPosition3D);
        Play.Do("click PreviousIntroPanel", "wait 1");
        Assert.Equal(Vector3.zero, Play.Get<RectTransform>("IntroPanels", 1).anchoredPosition3D);
        Assert.False(Play.Shown("PreviousIntroPanel"));
        // The clock still reads 10:00 after the intro's waits, so it does not run while the intro
        // is open.
        Assert.Equal("10:00", Play.Text("TimeText"));
        Play.Do("click NextIntroPanel", "click NextIntroPanel", "click NextIntroPanel", "click NextIntroPanel", "wait 3");
        Assert.False(Play.Shown("IntroPanel"));
        Assert.Equal("09:56", Play.Text("TimeText"));
    }

    [Fact]
    public void ContainersLieOnTheirPlacesFromDistinctRowsAndATapShowsOne()
    {
        StartGame1("click EnglishButton");
        ItemType[] items = Items();
        // There is one container per place up to ContainerLimit, each from a distinct row.
        Assert.Equal(Game1Data.ContainerLimit, items.Length);
        Assert.Equal(items.Length, items.Select(i => i.Id).Distinct().Count());
        foreach (ItemType item in items)
        {
            Assert.Equal(item.startingAnchor.transform.position, item.transform.position);
            Assert.Equal(Row(item).info_short, item.InfoShort);
            // English was chosen, so the short info must not appear anywhere in the German table.
            Assert.DoesNotContain(item.InfoShort, Play.Get<CSVImporter>("CSVImporter").GermanTexts.text);
        }
        // Clone number 2 corresponds to items[1].
        Play.Do("tap ItemPrefab(Clone) 2", "wait 1");
        ItemType tapped = items[1];
        Assert.Equal(new[] { tapped.Name, tapped.StartPort, tapped.TargetPort, tapped.Weight, tapped.Distance, tapped.InfoShort, tapped.InfoLong },
            Texts("TitleText", "StartPortText", "TargetPortText", "WeightText", "DistanceText", "InfoShortText", "InfoAvatarText"));

        // A table of two rows still fills every place; the rows repeat.
        Play.Start();
        Play.Do("click Game1Button");
        while (Object.FindObjectOfType<CSVImporter>() == null) Engine.Step();
        CSVImporter importer = Object.FindObjectOfType<CSVImporter>();
        // Keeps the header and two data rows, so every Id must fall in 0..1.
        importer.GermanTexts = new TextAsset(string.Join("\n", importer.GermanTexts.text.Split('\n').Take(3)));
        // Run on another task with a ten-second limit, so that loading that never finishes fails
        // the test instead of hanging it.
        Assert.True(Task.Run(() => Play.Do("wait 2")).Wait(10000), "the containers never finish loading");
        Assert.Equal(Game1Data.ContainerLimit, Items().Length);
        Assert.All(Items(), i => Assert.InRange(i.Id, 0, 1));
    }

    [Fact]
    public void JoystickMovesAndTurnsTheCraneAndRunsItsWheels()
    {
        StartGame1();
        Play.Do("axis Horizontal 1", "axis Vertical -1", "wait 0.5");
        Assert.True(Crane.transform.position.x > 0.4f && Crane.transform.position.z < -0.4f);
        Assert.True(Crane.WheelAnimator.GetBool("Movement"));
        // Only MainBody turns under Rotation, and with both move axes at zero the wheel
        // animation's Movement flag goes off even while turning.
        Play.Do("axis Horizontal 0", "axis Vertical 0", "axis Rotation 2", "wait 0.5");
        Assert.False(Crane.WheelAnimator.GetBool("Movement"));
        Assert.True(Crane.MainBody.transform.localRotation.eulerAngles.y > 40);
    }

    [Fact]
    public void TouchDrivesTheCraneToTheTappedGroundAndATapOnItTurnsIt()
    {
        StartGame1();
        // Device.ToScreen gives the screen point of a ground point, which is tapped once
        // ToggleTouch has switched to touch control.
        Vector2 ground = Device.ToScreen(new Vector3(0.5f, -0.09f, 0.05f));
        Play.Do("click ToggleTouch", string.Create(CultureInfo.InvariantCulture, $"tap {ground.x} {ground.y}"), "wait 1");
        // Only x and z follow the tapped point; y ends at 0.5, not the ground's -0.09.
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.05f).ToString(), Crane.transform.position.ToString());
        Play.Do("tap Crane");
        // A tap on the crane itself turns MainBody by 10 degrees, checked to two decimal places.
        Assert.Equal(10, Crane.MainBody.transform.localRotation.eulerAngles.y, 2);
    }

    [Fact]
    public void LiftPicksUpTheContainerUnderTheHeadOnly()
    {
        StartGame1();
        ItemType item = Items()[0];
        DriveTo(item.transform.position);
        // A tapped container that is not under the head lifts nothing; tapping the one under it
        // picks it up and swaps LiftButton for DropButton.
        Play.Do("tap ItemPrefab(Clone) 2", "wait 1.5");
        Assert.False(Crane.HasItem);
        Play.Do("tap ItemPrefab(Clone) 1", "wait 1.5");
        Assert.False(Play.Shown("LiftButton"));
        Assert.True(Play.Shown("DropButton"));
        Assert.Equal(Crane.HeadHook.transform.position, item.transform.position);
        Assert.Equal(item.Name, Play.Text("TitleText"));
    }

    [Fact]
    public void DropOnTheBestVehicleGives2000AndTheVehicleTakesTheContainerAway()
    {
        StartGame1();
        ItemType item = Items()[0];
        // Points2 is a comma list of vehicle names; its first entry is taken as the best drop for
        // this container.
        DropLocation vehicle = Play.Get<DropLocation>(item.Points2.Split(',')[0]);
        Vector3 home = vehicle.Parent.position;
        Carry(item, vehicle.name);
        // The result panel shows 2000 and the points2 explanation from the container's row, and
        // the running total is also 2000.
        Assert.Equal(new[] { "2000", Language.Points2_Text, Row(item).points2_solution, "2000" },
            Texts("ResultPointsText", "ResultDescriptionText", "InfoAvatarText", "PointsText"));
        Assert.Equal(2000, Game1Data.Points);
        Assert.Equal(vehicle.Parent, item.transform.parent);
        // The vehicle has left within 6 seconds and is home again by 19, by which time the
        // container it carried is destroyed.
        Play.Do("wait 6");
        Assert.NotEqual(home, vehicle.Parent.position);
        Play.Do("wait 13");
        Assert.Equal(home, vehicle.Parent.position);
        // A destroyed ItemType compares equal to null under the engine's Object equality, so this
        // checks destruction.
        Assert.True(item == null);

        // A second container dropped on the train as it leaves goes with it, and the train comes home.
        StartGame1();
        // Two containers that list Zug among their Points1 or Points2 vehicles, so both can be
        // dropped on the train.
        ItemType[] two = Items().Where(i => (i.Points1 + "," + i.Points2).Split(',').Contains("Zug")).Take(2).ToArray();
        Transform train = Play.Get<DropLocation>("Zug").Parent;
        home = train.position;
        Carry(two[0], "Zug");
        DriveTo(two[1].transform.position);
        Play.Do("click LiftButton", "wait 1.5");
        DriveTo(train.position + new Vector3(0, 0, -0.45f));
        Play.Do("click DropButton", "wait 1");
        Assert.Equal(train, two[1].transform.parent);
        Play.Do("wait 25");
        Assert.Equal(home, train.position);
        Assert.True(two[0] == null && two[1] == null);
    }

    [Fact]
    public void LastItemAndVehicleInfoShowAgain()
    {
        StartGame1();
        ItemType item = Items()[2];
        // Both texts are closed first, so ShowLastItem has to reopen them.
        Play.Do("tap ItemPrefab(Clone) 3", "wait 1", "click CloseItemText", "click CloseAvatarText");
        Assert.False(Play.Shown("ItemTextTween"));
        Play.Do("click ShowLastItem", "wait 1");
        Assert.Equal(item.Name, Play.Text("TitleText"));
        Assert.Equal(item.InfoLong, Play.Text("InfoAvatarText"));
        Play.Do("tap Zug", "wait 1");
        // Pluses and minuses are shown one per line, each followed by a newline.
        Assert.Equal(new[] { Language.Rail, Language.Rail_Description, string.Join("\n", Language.Rail_Pluses) + "\n", string.Join("\n", Language.Rail_Minuses) + "\n" },
            Texts("VehicleTitle", "VehicleDescription", "VehiclePluses", "VehicleMinuses"));
        // The vehicle text closes by itself within 15 seconds.
        Play.Do("wait 15");
        Assert.False(Play.Shown("VehicleTextTween"));
    }

    [Fact]
    public void GameOverOnKeyVShowsThePointsWithTimeBonusAndRecordsThem()
    {
        // A team name is entered before the game, so the recorded statistic can be read from
        // PlayFabServer.LoggedIn below.
        StartGame1("type NameInput Team", "click PlayerDataInputReady");
        // Key V ends the game at once, after one second: all 1000 points are time bonus, with +0
        // for possible containers.
        Play.Do("key V", "wait 1.5");
        Assert.True(Play.Shown("GameOverPrompt"));
        Assert.True(Game1Data.GameFinished);
        Assert.Equal(1000, Game1Data.Points);
        Assert.Equal(new[] { "1000", Language.Game1_OverBonus + ": <b>+1000</b>", Language.PossibleContainers + ": <b>+0</b>", "00:01" },
            Texts("GameOverPoints", "GameOverBonus", "PossibleContainers", "GameOverTime"));
        Assert.Equal(1000, PlayFabServer.LoggedIn.Statistics["Game_1_Points"]);
    }

    [Fact]
    public void LostTargetGivesTheFixedViewUntilItIsFoundAgain()
    {
        StartGame1();
        // With the target lost, the camera takes the fixed view at (0, 1, -0.7), tilted 55
        // degrees, whatever ARCamera's position.
        Play.Do("move ARCamera 0 2 -2", "track Game1_Target lost", "wait 0.1");
        GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
        Assert.Equal(new Vector3(0, 1, -0.7f), camera.transform.position);
        Assert.Equal(Quaternion.Euler(55, 0, 0), camera.transform.rotation);
        // A renderer and a collider switched off by hand here must be on again once the target is
        // found.
        Play.Get<Renderer>("PickupMarker").enabled = false;
        Play.Get<Collider>("LKW").enabled = false;
        Play.Do("track Game1_Target found", "move ARCamera 0 2 -2", "wait 0.1");
        Assert.True(Play.Get<Renderer>("PickupMarker").enabled && Play.Get<Collider>("LKW").enabled);
        Assert.Equal(new Vector3(0, 2, -2), camera.transform.position);
    }

    [Fact]
    public void MenuPromptLeavesOrStaysAndNextGameLoadsGame2UnlessFinished()
    {
        StartGame1();
        Play.Do("click ShowMenuPrompt", "click No");
        Assert.False(Play.Shown("MenuPrompt"));
        Play.Do("click ShowMenuPrompt", "click Yes", "wait 0.1");
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        Play.Do("click Game1Button", "wait 2", "key V", "wait 1.5");
        // With Game2 marked finished, NextGame stays in the scene with the GameManager; otherwise
        // neither it nor the menu remains, so another scene has been loaded.
        GlobalControl.Instance.Game2.GameFinished = true;
        Play.Do("click NextGame", "wait 0.1");
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
        GlobalControl.Instance.Game2.GameFinished = false;
        Play.Do("click NextGame", "wait 0.1");
        Assert.Null(Object.FindObjectOfType<GameManager>());
        Assert.Null(Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void WaterVerticesRiseAndFallBetweenZeroAndTheirHeight()
    {
        StartGame1();
        WaterScript water = Play.Get<WaterScript>("Water");
        // Samples the vertex heights every 0.02 seconds, 100 times, two seconds in all.
        float[][] heights = Enumerable.Range(0, 100).Select(_ => { Play.Do("wait 0.02"); return water.GetComponent<MeshFilter>().mesh.vertices.Select(v => v.y).ToArray(); }).ToArray();
        for (int i = 0; i < heights[0].Length; i++)
        {
            // The 0.03 margins leave room for samples that miss a vertex's exact lowest or highest
            // point.
            Assert.InRange(heights.Min(h => h[i]), 0, 0.03f);
            Assert.InRange(heights.Max(h => h[i]), water.range.x - 0.03f, water.range.y);
        }
    }

    [Fact]
    public void LabelsShowTheChosenLanguage()
    {
        StartGame1("click EnglishButton");
        Languages en = Play.Get<Game1.TextManager>("TextManager").English;
        // Opening the menu prompt, tapping LKW and ending the game brings up every label checked
        // below.
        Play.Do("click ShowMenuPrompt", "tap LKW", "key V", "wait 1.5");
        Assert.Equal(new[] { en.Yes, en.No, en.DoYouWantToGoBack, en.BackToMenu_Button, en.NextGame, en.Skip_Button, en.Pluses, en.Road, en.Lift, en.Game1_GameOverText },
            Texts("YesButton", "NoButton", "DoYouWantToGoBackText", "BackToMenuButton", "NextGameButton", "SkipButton", "PlusesText", "VehicleTitleText", "Lift", "GameOverText"));
    }

    [Fact]
    public void WrongVehicleSendsTheContainerBackForNothingAndAPossibleOneGives1000()
    {
        StartGame1();
        // The two containers are chosen by a non-empty Points1 list (possible) and a non-empty
        // Points0 list (wrong), and they are never the same one.
        ItemType possible = Items().First(i => i.Points1 != "");
        ItemType wrong = Items().First(i => i != possible && i.Points0 != "");
        Carry(wrong, wrong.Points0.Split(',')[0]);
        // A wrong drop sends the container back to its starting anchor for 0 points; the possible
        // drop then gives 1000 and leaves the container on the vehicle.
        Assert.Equal(wrong.startingAnchor.transform.position, wrong.transform.position);
        Assert.Equal(new[] { "0", Language.Points0_Text, Row(wrong).points0_solution }, Texts("ResultPointsText", "ResultDescriptionText", "InfoAvatarText"));
        Assert.Equal(0, Game1Data.Points);
        Carry(possible, possible.Points1.Split(',')[0]);
        Assert.Equal(new[] { "1000", Language.Points1_Text, "1000" }, Texts("ResultPointsText", "ResultDescriptionText", "PointsText"));
        Assert.Equal(Play.Get<DropLocation>(possible.Points1.Split(',')[0]).Parent, possible.transform.parent);
    }

    [Fact]
    public void PlacingTheLastContainerEndsTheGameAndTimeRunningOutFinishesIt()
    {
        Play.Start();
        // Set before the game starts, so only one container is spawned and placing it ends the
        // game.
        GlobalControl.Instance.Game1.ContainerLimit = 1;
        Play.Do("click Game1Button", "wait 2", "click StartGame");
        ItemType item = Items().Single();
        Carry(item, item.Points2.Split(',')[0]);
        Play.Do("wait 1");
        Assert.True(Game1Data.GameFinished);
        Assert.Equal("3000", Play.Text("GameOverPoints"));
        Assert.Equal(Language.CorrectContainers + ": <b>+2000</b>", Play.Text("CorrectContainers"));

        StartGame1();
        // 599.9 of the 600 seconds shown as 10:00 are played, so 0.2 seconds more runs the time
        // out.
        GlobalControl.Instance.Game1.TimePlayed = 599.9f;
        Play.Do("wait 0.2");
        Assert.True(Game1Data.GameFinished);
    }
}
