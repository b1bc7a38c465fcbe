// Game 2, the supply chain cards, played from the start: the menu, then the cards under the AR camera.
using System;
using System.Linq;
using Game2;
using PlayFab;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test restarts the game with Play.Start and drives it by text commands through Play.Do. It
/// then checks manager fields, materials and the texts that Play.Text returns. When no language
/// button is clicked, the expected texts are German.
/// </summary>
public class Game2Tests
{
    /// <summary>
    /// Each read calls Play.Get by object name again, and nothing is cached. After a scene change
    /// these properties return whatever Play.Get finds at that moment.
    /// </summary>
    static GameManager Game { get { return Play.Get<GameManager>("GameManager"); } }
    static UIManager UI { get { return Play.Get<UIManager>("UIManager"); } }
    static GlobalControl Global { get { return Play.Get<GlobalControl>("GlobalControl"); } }

    /// <summary>
    /// Keeps only the engine objects that carry a Card component; the null filter drops every other
    /// object.
    /// </summary>
    static Card[] Cards()
    {
        return Engine.Objects.Select(o => o.GetComponent<Card>()).Where(c => c != null).ToArray();
    }

    /// <summary>The card that the chosen chain wants at that step.</summary>
    static Card Step(int step)
    {
        return Cards().First(c => c.CardName == Game.TaskSteps[step].Name);
    }

    /// <summary>
    /// Returns the first card whose name matches no step of the chosen chain. The tests lay it down
    /// as the wrong card.
    /// </summary>
    static Card NotInChain()
    {
        return Cards().First(c => Game.TaskSteps.All(t => t.Name != c.CardName));
    }

    /// <summary>
    /// Puts the camera straight above the card, at height 1, with the card's own x and z. Invariant
    /// writes the numbers with a dot whatever the current culture is.
    /// </summary>
    static string Over(Card card)
    {
        return FormattableString.Invariant($"move ARCamera {card.transform.position.x} 1 {card.transform.position.z}");
    }

    /// <summary>
    /// Lays the card next to the other one, shifted along x by side. For example, another card at
    /// (1, 0, 2) gives "move name 1.09 0 2". A negative side puts the card on the opposite edge
    /// instead.
    /// </summary>
    static string Against(Card card, Card other, float side = 0.09f)
    {
        Vector3 p = other.transform.position;
        return FormattableString.Invariant($"move {card.name} {p.x + side} {p.y} {p.z}");
    }

    /// <summary>
    /// Moves the card to (5, 0, 5) to take it out of contact. Afterwards a card that was wrong is
    /// back in its Default state.
    /// </summary>
    static string Away(Card card)
    {
        return "move " + card.name + " 5 0 5";
    }

    /// <summary>From the menu into Game 2, through the intro, the chain chosen and started.</summary>
    static void StartChain(int chain, params string[] menu)
    {
        Play.Start();
        Play.Do(menu);
        Play.Do("click Game2Button", "wait 2", "click NextIntroPanel", "click NextIntroPanel", "click NextIntroPanel", "click ChooseButton " + chain, "click StartGame");
    }

    /// <summary>The production card seen, then each next step's card laid against the last one.</summary>
    static void PlaceSteps(int count)
    {
        Play.Do(Over(Step(0)));
        for (int i = 1; i < count; i++) Play.Do(Against(Step(i), Step(i - 1)));
    }

    /// <summary>
    /// A card counts as green when its selected mesh renders Materials[1]. A wrong card shows
    /// Materials[3] instead.
    /// </summary>
    static bool Green(Card card)
    {
        return card.SelectedMesh.GetComponent<Renderer>().material == Game.Materials[1];
    }

    [Fact]
    public void IntroStepsThroughThePanelsThenShowsOneButtonPerChainInTheChosenLanguage()
    {
        Play.Start();
        // One Next click moves panel 0 out to x -1500 and panel 1 in to 0. The 1.2-second wait
        // comes before the positions are read.
        Play.Do("click EnglishButton", "click Game2Button", "wait 2", "click NextIntroPanel", "wait 1.2");
        Assert.Equal(new Vector3(-1500, 0, 0), UI.IntroPanels[0].anchoredPosition3D);
        Assert.Equal(Vector3.zero, UI.IntroPanels[1].anchoredPosition3D);
        Assert.True(Play.Shown("PreviousIntroPanel"));
        Play.Do("click PreviousIntroPanel", "wait 1.2");
        Assert.Equal(Vector3.zero, UI.IntroPanels[0].anchoredPosition3D);
        Assert.Equal(new Vector3(1500, 0, 0), UI.IntroPanels[1].anchoredPosition3D);
        Assert.False(Play.Shown("PreviousIntroPanel"));
        // The second argument of Play.Text picks the first, second or third object named
        // IntroInfoTextGame2.
        Assert.Equal(new[] { "A supply chain brings goods from production to their destination.", "Choose a task and read the description.", "Place the cards in the right order." },
            new[] { 1, 2, 3 }.Select(n => Play.Text("IntroInfoTextGame2", n)));

        // The Previous click has returned to the first panel, so three Next clicks leave the
        // intro, just as StartChain does.
        Play.Do("click NextIntroPanel", "click NextIntroPanel", "click NextIntroPanel");
        Assert.True(Play.Shown("ChainChoosingScreen"));
        Assert.False(Play.Shown("IntroAvatar"));
        ChainScript[] chains = Game.IntroChains.ToArray();
        Assert.Equal(new[] { "Fresh Milk", "Online Order", "Container from Asia" }, chains.Select(c => c.ChainTitleText.text));
        // The step count rises with difficulty: 3, 4 and 5 cards for easy, medium and hard, shown
        // green, yellow and red.
        Assert.Equal(new[] { "3", "4", "5" }, chains.Select(c => c.StepsText.text));
        Assert.Equal(new[] { "Easy", "Medium", "Hard" }, chains.Select(c => c.DifficultyText.text));
        Assert.Equal(new[] { Color.green, Color.yellow, Color.red }, chains.Select(c => c.StatusImage.color));
        Assert.All(chains, c => Assert.True(c.ChooseButton.gameObject.activeInHierarchy && c.CardsTitleText.text == "Cards" && c.DifficultyTitleText.text == "Difficulty"));
    }

    [Fact]
    public void ChoosingAChainLocksItSetsUpHiddenStepsAndStartGameStartsTheClock()
    {
        Play.Start();
        Play.Do("click Game2Button", "wait 2", "click NextIntroPanel", "click NextIntroPanel", "click NextIntroPanel", "click ChooseButton 2");
        // ChooseButton 2 is the second chain. Its four steps load into TaskSteps with their
        // visuals hidden until each one is placed.
        Assert.False(Game.IntroChains[1].ChooseButton.interactable);
        Assert.Equal(new[] { "Produktion", "Zug", "Verteilzentrum", "Kunde" }, Game.TaskSteps.Select(t => t.Name));
        Assert.All(Game.TaskSteps, t => Assert.False(t.Visuals.activeSelf));
        Assert.Equal("Bringe bestellte Schuhe aus der Fabrik zum Kunden.", Play.Text("IntroGameDescrText"));
        // Choosing a chain alone does not start the game; only StartGame does.
        Assert.False(Game.HasStarted);

        Play.Do("click StartGame", "wait 0.5");
        Assert.True(Game.HasStarted && Play.Shown("IntroPanel"));
        Assert.Equal("Bringe bestellte Schuhe aus der Fabrik zum Kunden.", Play.Text("CurrentStepDescription"));
        // After the half-second wait the counter shows 09:59, and TimePlayed holds about 0.5 s.
        // The range allows for frame timing.
        Assert.Equal("09:59", Play.Text("TimeCounter"));
        Assert.InRange(Global.Game2.TimePlayed, 0.4f, 0.6f);
    }

    [Fact]
    public void TheCameraOnTheProductionCardMakesItStepOneGreenWithPoints()
    {
        StartChain(1);
        Card first = Step(0);
        // The camera alone places the production card. The card takes step 0, turns green and
        // scores 100, shown both in the points text and in a spawned result object.
        Play.Do(Over(first), "wait 0.1");
        Assert.Equal(0, first.CardStep);
        Assert.True(first.CardPlaced && Green(first));
        Assert.Equal(100, Game.CurrentPoints);
        Assert.Equal("100", Play.Text("PlayerPoints"));
        Assert.True(Game.TaskSteps[0].Visuals.activeSelf);
        Assert.True(Play.Shown("ResultObject(Clone)"));
        Assert.Equal("100", Play.Get<ResultAnimation>("ResultObject(Clone)").ResultPoints.text);
    }

    [Fact]
    public void NextCardsBecomeTheirStepsAndAWrongCardCostsOnceAndTurnsBack()
    {
        StartChain(1);
        PlaceSteps(1);
        Card wrong = NotInChain();
        // The wrong card laid against the placed first card turns Materials[3] and costs 50,
        // leaving 100 - 50 = 50. WrongCount rises to 1.
        Play.Do(Against(wrong, Step(0)), "wait 0.2");
        Assert.Equal(Game.Materials[3], wrong.SelectedMesh.GetComponent<Renderer>().material);
        Assert.Equal(100 - 50, Game.CurrentPoints);
        Assert.Equal(1, Game.WrongCount);
        // Moving the card away returns it to Default, but the 50 points are not given back.
        Play.Do(Away(wrong));
        Assert.Equal(Card.CardState.Default, wrong.CurrentState);

        // The right card then becomes step 1 and fills Cards[1]. The last-step display shows its
        // name and the one-based number 2, and the points reach 50 + 100 = 150.
        Play.Do(Against(Step(1), Step(0)), "wait 0.1");
        Assert.Equal(1, Step(1).CardStep);
        Assert.True(Green(Step(1)) && Game.Cards[1] == Step(1));
        Assert.True(Game.TaskSteps[1].Visuals.activeSelf);
        Assert.Equal("LKW", Play.Text("LastStepName"));
        Assert.Equal("2", Play.Text("LastStepNumber"));
        Assert.Equal(150, Game.CurrentPoints);
    }

    [Fact]
    public void TipsGoRoundTheTaskAndTheStepsHideShowAndTheTaskListExpands()
    {
        StartChain(1);
        // The tips cycle task, card 1, card 2, card 3 and round again. Previous from the task
        // wraps to card 3, and Next from card 3 wraps back to the task.
        Play.Do("wait 1", "click GetNextStepDescription");
        Assert.Equal("Karte <color=red>1</color> von 3", Play.Text("CurrentStepNumber"));
        Assert.Equal("Die Molkerei füllt die Milch ab.", Play.Text("CurrentStepDescription"));
        Play.Do("click GetPreviousStepDescription");
        Assert.Equal("Aufgabe", Play.Text("CurrentStepNumber"));
        Assert.Equal("Bringe frische Milch von der Molkerei in den Laden.", Play.Text("CurrentStepDescription"));
        Play.Do("click GetPreviousStepDescription");
        Assert.Equal("Karte <color=red>3</color> von 3", Play.Text("CurrentStepNumber"));
        Play.Do("click GetNextStepDescription");
        Assert.Equal("Aufgabe", Play.Text("CurrentStepNumber"));

        Play.Do("click HideTips");
        Assert.False(Play.Shown("AvatarTween"));
        Assert.True(Play.Shown("ShowTips"));
        Play.Do("click ShowTips");
        Assert.True(Play.Shown("AvatarTween"));
        Assert.False(Play.Shown("TipsButton"));

        // Expanding swaps the last-step line for the full task list, and collapsing swaps it back.
        Play.Do("click ExpandViewButton");
        Assert.True(Play.Shown("TaskScrollView") && Play.Shown("CollapseViewButton"));
        Assert.False(Play.Shown("LastStep"));
        Play.Do("click CollapseViewButton");
        Assert.False(Play.Shown("TaskScrollView"));
        Assert.True(Play.Shown("LastStep") && Play.Shown("ExpandViewButton"));
    }

    [Fact]
    public void ResetChainClearsPlacedCardsCountsAndPointsAndHidesTheTaskDisplays()
    {
        StartChain(2);
        PlaceSteps(2);
        // The camera is first moved off the cards, because a camera held over the production card
        // places that card, as the tests above show.
        Play.Do("move ARCamera 5 1 5", "click ResetChain");
        Assert.Equal(0, Game.CurrentPoints);
        Assert.Equal(0, Game.CorrectCount);
        // Game.Cards keeps its slots, but every slot is emptied to null.
        Assert.All(Game.Cards, c => Assert.Null(c));
        Assert.All(new[] { Step(0), Step(1) }, c => Assert.True(!c.CardPlaced && c.CardStep == 100));
        Assert.All(Game.TaskSteps, t => Assert.False(t.Visuals.activeSelf));
        Assert.False(Play.Shown("TaskScrollView"));
    }

    [Fact]
    public void PlacingEveryStepEndsTheGameWithBonusesSummaryAndRecordedStats()
    {
        // A name is typed and PlayerDataInputReady is clicked before the game starts. The
        // statistic read through PlayFabServer.LoggedIn at the end depends on this step.
        StartChain(1, "type NameInput Team", "click PlayerDataInputReady");
        PlaceSteps(3);
        Assert.False(Play.Shown("GameOverPrompt"));
        // The game over prompt appears only after a delay of about three seconds following the
        // last card.
        Play.Do("wait 3.1");
        Assert.False(Game.HasStarted);
        Assert.True(Play.Shown("GameOverPrompt"));
        Assert.Equal("Lieferkette beendet!", Play.Text("GameOverText"));
        Assert.Equal("Schwierigkeitsbonus: <b>+100</b>", Play.Text("DifficultyPoints"));
        Assert.Equal("Zeitbonus: <b>+1000</b>", Play.Text("GameOverBonus"));
        Assert.Equal("Richtig gelegt: <b>+300</b>", Play.Text("CorrectPlaced"));
        // The total is the sum of the three lines: a 100 difficulty bonus for the easy chain, plus
        // a 1000 time bonus, plus 300 for three cards at 100 each, giving 1400.
        Assert.Equal("1400", Play.Text("GameOverPoints"));
        Assert.True(Global.Game2.GameFinished);
        Assert.Equal(1400, Global.Game2.Points);
        Assert.Equal(1400, PlayFabServer.LoggedIn.Statistics["Game_2_Points"]);
    }

    [Fact]
    public void LeavingAsksFirstAndNextLevelLoadsGame3UnlessItIsFinished()
    {
        // English is chosen in the menu, so the prompt and button texts are English.
        StartChain(1, "click EnglishButton");
        Play.Do("click ShowMenuPrompt");
        Assert.Equal(new[] { "Do you want to go back to the menu?", "Yes", "No" }, new[] { "DoYouWantToGoBackText", "YesButton", "NoButton" }.Select(n => Play.Text(n)));
        Play.Do("click No");
        Assert.False(Play.Shown("MenuPrompt"));
        Play.Do("click ShowMenuPrompt", "click Yes");
        Assert.True(Play.Shown("Game2Button"));
        // UIManager here is the Game2 type, so finding none means Game 2's scene has gone.
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIManager>());

        // Key V ends the game with no card placed, which brings up the game over prompt whose Next
        // Game button is checked.
        Play.Do("click Game2Button", "wait 2", "key V", "wait 3.1");
        Assert.Equal("Next Game", Play.Text("NextGameButton"));
        // With Game 3 marked finished, a Game 2 UIManager is still found after NextLevel. With it
        // unmarked, NextLevel loads a scene without one.
        Global.Game3.GameFinished = true;
        Play.Do("click NextLevel");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UIManager>());
        Global.Game3.GameFinished = false;
        Play.Do("click NextLevel");
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIManager>());
    }

    [Fact]
    public void OnlyTheProductionCardStartsTheChainOnceStartedAndOnlyTheLastCardGrowsIt()
    {
        Play.Start();
        // This is the same path as StartChain(1) but without StartGame, so the game has not
        // started yet.
        Play.Do("click Game2Button", "wait 2", "click NextIntroPanel", "click NextIntroPanel", "click NextIntroPanel", "click ChooseButton 1");
        // Before StartGame, the camera over the production card places nothing.
        Play.Do(Over(Step(0)));
        Assert.False(Step(0).CardPlaced);
        // Once the game has started, the camera over a later card does not begin the chain.
        Play.Do("click StartGame", Over(Step(1)));
        Assert.False(Step(1).CardPlaced);
        PlaceSteps(2);
        // With steps 0 and 1 placed, step 2 laid on the far side of step 0 rather than against
        // step 1 stays unplaced and Default. The points stay at 2 × 100 = 200.
        Play.Do(Against(Step(2), Step(0), -0.09f), "wait 0.1");
        Assert.False(Step(2).CardPlaced);
        Assert.Equal(Card.CardState.Default, Step(2).CurrentState);
        Assert.Equal(200, Game.CurrentPoints);
    }

    [Fact]
    public void RunningOutOfTimeEndsTheGameWithoutTimeBonusAndWithTheHardBonus()
    {
        StartChain(3);
        // TimePlayed is set a tenth of a second short of TimeLimit, so the clock runs out during
        // the wait and the game ends by itself.
        Global.Game2.TimePlayed = Global.Game2.TimeLimit - 0.1f;
        Play.Do("wait 3.3");
        Assert.False(Game.HasStarted);
        // With nothing placed and no time left, the total is only the hard chain's 300 bonus, so
        // the time bonus is 0.
        Assert.Equal("Schwierigkeitsbonus: <b>+300</b>", Play.Text("DifficultyPoints"));
        Assert.Equal("Zeitbonus: <b>+0</b>", Play.Text("GameOverBonus"));
        Assert.Equal("00:00", Play.Text("GameOverTime"));
        Assert.Equal(300, Global.Game2.Points);
        Assert.True(Global.Game2.GameFinished);
    }
}
