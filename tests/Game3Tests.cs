/*
 * These tests run Game 3, a chat in which the player drags answer bubbles for a chosen job onto a
 * drop zone. Each test begins with Play.Start, opens the job screen and chooses a job by its
 * one-based button number. The tests then read the ChatManager, GameManager and UIManager
 * singletons along with the shown texts. The helpers build on one another: Choose opens a job,
 * Place drops one bubble, PlaceCorrect repeats correct drops until the chat passes a state, and
 * PlayJob plays a whole job through tasks, qualities and result. The waits, in seconds, let the
 * chat's timed lines and new bubbles arrive before anything is checked.
 */
using System.Collections.Generic;
using System.Linq;
using Game3;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Game3Tests
{
    /// <summary>
    /// Each read takes the current singleton instance, so after Play.Start these properties refer
    /// to the fresh objects.
    /// </summary>
    static ChatManager Chat => ChatManager.Instance;
    static GameManager Game => GameManager.Instance;
    /// <summary>
    /// global:: resolves the name from the global namespace, so a type of the same name inside
    /// Game3 cannot be chosen instead.
    /// </summary>
    static Languages Language => global::TextManager.Instance.Language;

    /// <summary>From the main menu into Game 3, then the job's button and its intro.</summary>
    static void Choose(int job)
    {
        Play.Start();
        Play.Do("click Game3Button", "wait 2", "click Button " + job, "wait 7");
    }

    /// <summary>A shown bubble, correct or wrong.</summary>
    static Draggable Bubble(bool correct)
    {
        return Chat.CurrentDraggables.FirstOrDefault(d => (d.CurrentType == Draggable.BubbleType.AufgabeKorrekt || d.CurrentType == Draggable.BubbleType.EigenschaftKorrekt) == correct);
    }

    /// <summary>
    /// Drags the bubble by its content text and waits 5 seconds for the chat's responses.
    /// </summary>
    static void Place(Draggable d)
    {
        Play.Do("drag " + d.Content + " DropZone", "wait 5");
    }

    /// <summary>Places the correct bubbles as they come until the chat moves on.</summary>
    static void PlaceCorrect(ChatManager.ChatState state)
    {
        for (int i = 0; i < 20 && Chat.CurrentState <= state; i++)
        {
            Draggable d = Bubble(true);
            if (d == null) Play.Do("wait 1");
            else Place(d);
        }
    }

    /// <summary>
    /// The job screen must be showing. After the tasks, the 6-second wait reaches the qualities,
    /// and the final 11 seconds reach the result.
    /// </summary>
    static void PlayJob(int job)
    {
        Play.Do("click Button " + job, "wait 7");
        PlaceCorrect(ChatManager.ChatState.Aufgaben);
        Play.Do("wait 6");
        PlaceCorrect(ChatManager.ChatState.Eigenschaften);
        Play.Do("wait 11");
    }

    /// <summary>The chat's lines and emojis that came after the item.</summary>
    static List<GameObject> After(GameObject item)
    {
        return Chat.ChatItems.Skip(Chat.ChatItems.IndexOf(item) + 1).ToList();
    }

    /// <summary>
    /// A chat item with a Response component matches when its text starts with any of the words.
    /// Any other item matches when its Image sprite is in the emoji list. Passing an empty emoji
    /// list therefore checks the text lines only.
    /// </summary>
    static bool Says(IEnumerable<GameObject> items, string[] words, List<Sprite> emojis)
    {
        return items.Any(o => o.GetComponent<Response>() != null ? words.Any(o.GetComponent<Response>().TextUi.text.StartsWith) : emojis.Contains(o.GetComponent<Image>().sprite));
    }

    [Fact]
    public void JobScreenShowsEachJobWithItsTitleOnTwoLinesAndAvatar()
    {
        Play.Start();
        // The "screen" command returns a text dump, in which a job title split over two lines
        // appears joined by " | ".
        string screen = Play.Do("click EnglishButton", "click Game3Button", "wait 2", "screen");
        Assert.Contains("JobTitle: Specialist for | Warehouse Logistics", screen);
        Assert.Contains("JobTitle: Professional Driver | (Goods Transport)", screen);
        Assert.Equal(2, UIManager.Instance.Jobs.Count);
        for (int i = 0; i < 2; i++)
        {
            // JobImage and Button are looked up one-based, so i = 0 checks the first job's image
            // against AvatarImages[0].
            Assert.Same(UIManager.Instance.AvatarImages[i], Play.Get<Image>("JobImage", i + 1).sprite);
            Assert.True(Play.Shown("Button", i + 1));
        }
    }

    [Fact]
    public void ChoosingAJobLocksItsButtonAndOpensTheChatWithIntroTrainingAndThreeBubbles()
    {
        Play.Start();
        // Button 2 selects ItemList[1]. The one-second wait is too short for the whole intro.
        Play.Do("click Game3Button", "wait 2", "click Button 2", "wait 1");
        CSVImporter.Item item = CSVImporter.Instance.ItemList[1];
        Assert.False(Play.Get<Button>("Button", 2).interactable);
        Assert.True(Play.Shown("ChatView"));
        Assert.False(Play.Shown("JobChoosingScreen"));
        Assert.Equal(item.Titel, Play.Text("Title"));
        // After one second only the first part of AvatarIntro is in the chat; the parts are split
        // at '/'.
        Assert.Equal(new[] { item.AvatarIntro.Split('/')[0] }, Chat.ChatItems.Select(o => o.GetComponent<Response>().TextUi.text));
        Play.Do("wait 6");
        // Six seconds later every part has arrived, in order.
        Assert.Equal(item.AvatarIntro.Split('/'), Chat.ChatItems.Select(o => o.GetComponent<Response>().TextUi.text));
        Assert.Equal("• Dauer: 3 Jahre\n• LKW-Führerschein inklusive", Play.Text("AusbildungText"));
        Assert.Equal(3, Chat.CurrentDraggables.Count);
        // All three bubbles are fully scaled and on screen, not parked far below it.
        Assert.All(Chat.CurrentDraggables, d => Assert.True(d.transform.localScale.x > 0.99f && d.transform.position.y > -1000));
    }

    [Fact]
    public void TasksArePlacedByTheRulesAndNewBubblesComeWhenTheShownCorrectOnesArePlaced()
    {
        Choose(1);
        List<Draggable> first = Chat.CurrentDraggables.ToList();
        Draggable right = Bubble(true);
        // Dropped on the title instead of the drop zone, the bubble returns to within one unit of
        // its first position, stays available, and scores nothing.
        Play.Do("drag " + right.Content + " Title", "wait 2.5");
        Assert.True(Vector3.Distance(right.FirstShowPos, right.GetComponent<RectTransform>().anchoredPosition3D) < 1);
        Assert.Contains(right, Chat.CurrentDraggables);
        Assert.Equal(0, Game.TotalPoints);

        Place(right);
        Assert.Equal(Color.green, right.Image.color);
        // A correct task scores 100 and is added to the task list as a bullet point.
        Assert.Equal(100, Game.TotalPoints);
        Assert.Equal(Language.Game3_Tasks, Play.Text("InfoTitle"));
        Assert.Contains("• " + right.Content, Play.Text("InfoText"));
        Assert.True(Says(After(right.gameObject), Language.BotResponse_TaskCorrect, Chat.ResponseEmojiCorrect));

        Draggable wrong = Bubble(false);
        Place(wrong);
        Assert.Equal(Color.red, wrong.Image.color);
        // A wrong task costs 50, leaving 100 - 50 = 50. It gets a text response with no emoji.
        Assert.Equal(50, Game.TotalPoints);
        Assert.Equal(1, Game.WrongAnswers);
        Assert.True(Says(After(wrong.gameObject), Language.BotResponse_TaskWrong, new List<Sprite>()));

        while (Bubble(true) != null && first.Contains(Bubble(true))) Place(Bubble(true));
        // Once every correct bubble from the first batch is placed, a bubble not in that batch is
        // shown.
        Play.Do("wait 1");
        Assert.Contains(Chat.CurrentDraggables, d => !first.Contains(d));

        // Once the one wrong task is placed, three of the tasks left come next.
        Play.Start();
        Play.Do("click Game3Button", "wait 2");
        // These lists are set after the job screen loads but before the job is chosen, so this run
        // has six comma-separated correct tasks and one wrong one.
        CSVImporter.Instance.ItemList[0].AufgabenbereichKorrekt = "A,B,C,D,E,F";
        CSVImporter.Instance.ItemList[0].AufgabenbereichFalsch = "G";
        Play.Do("click Button 1", "wait 7");
        first = Chat.CurrentDraggables.ToList();
        Place(Bubble(false));
        while (Bubble(true) != null && first.Contains(Bubble(true))) Place(Bubble(true));
        // The wrong task and the first batch's correct tasks are placed, and exactly three new
        // bubbles follow.
        Assert.Equal(3, Chat.CurrentDraggables.Count(d => !first.Contains(d)));
    }

    [Fact]
    public void QualitiesComeAfterEveryCorrectTaskWithTheSameRules()
    {
        Choose(1);
        PlaceCorrect(ChatManager.ChatState.Aufgaben);
        // Six seconds after the last task the chat is at Eigenschaften and shows each
        // '/'-separated quality question.
        Play.Do("wait 6");
        Assert.Equal(ChatManager.ChatState.Eigenschaften, Chat.CurrentState);
        string[] questions = CSVImporter.Instance.ItemList[0].AvatarEigenschaftenFrage.Split('/');
        Assert.All(questions, q => Assert.Contains(Chat.ChatItems, o => o.GetComponent<Response>()?.TextUi.text == q));
        // The check relies on the enum order: every shown bubble has type EigenschaftKorrekt or a
        // later one.
        Assert.All(Chat.CurrentDraggables, d => Assert.True(d.CurrentType >= Draggable.BubbleType.EigenschaftKorrekt));
        int points = Game.TotalPoints;

        Draggable right = Bubble(true);
        Place(right);
        Assert.Equal(Color.green, right.Image.color);
        Assert.Equal(points + 100, Game.TotalPoints);
        Assert.Equal(Language.Game3_Qualities, Play.Text("InfoTitle"));
        // The quality list starts with a line break before its first bullet.
        Assert.Equal("\n• " + right.Content, Play.Text("InfoText"));
        Assert.True(Says(After(right.gameObject), Language.BotResponse_QualityCorrect, Chat.ResponseEmojiCorrect));
        Draggable wrong = Bubble(false);
        Place(wrong);
        Assert.Equal(Color.red, wrong.Image.color);
        // Quality answers score like tasks: +100 for the right one and -50 for the wrong one, a
        // net points + 50.
        Assert.Equal(points + 50, Game.TotalPoints);
        Assert.True(Says(After(wrong.gameObject), Language.BotResponse_QualityWrong, new List<Sprite>()));
    }

    [Fact]
    public void ResultFinishesTheJobWithItsPointsAndOpensTheTraining()
    {
        Play.Start();
        Play.Do("click Game3Button", "wait 2");
        PlayJob(1);
        Assert.Equal(ChatManager.ChatState.Result, Chat.CurrentState);
        // Each '/'-separated result line of the job is shown in the chat.
        Assert.All(CSVImporter.Instance.ItemList[0].Result.Split('/'), r => Assert.Contains(Chat.ChatItems, o => o.GetComponent<Response>()?.TextUi.text == r));
        JobScript job = UIManager.Instance.CurrentJob;
        Assert.True(job.Finished);
        // The job keeps the points scored in it, and since this is the first job they equal the
        // running total.
        Assert.Equal(Game.TotalPoints, job.JobPoints);
        Assert.Equal(Game.TotalPoints.ToString(), Play.Text("Points"));
        Assert.True(job.AlreadyPlayed.activeSelf);
        Assert.True(Play.Shown("AusbildungDisplay"));
        Assert.Equal(Language.TheWayToThisProfession, Play.Text("TheWayToThisProfession"));
        Assert.Equal(Language.BackToJobMenu, Play.Text("BackToJobMenu"));
    }

    [Fact]
    public void BackToTheJobMenuClearsTheChatAndAPlayedJobCannotBeChosenAgain()
    {
        Play.Start();
        Play.Do("click Game3Button", "wait 2");
        PlayJob(1);
        Play.Do("click ShowJobScreen", "wait 1");
        Assert.True(Play.Shown("JobChoosingScreen"));
        Assert.False(Play.Shown("ChatView"));
        Assert.False(Play.Shown("AusbildungDisplay"));
        // Clones left by the chat are destroyed, and only JobPrefab clones stay.
        Assert.DoesNotContain(Engine.Objects, o => o.name.EndsWith("(Clone)") && !o.name.StartsWith("JobPrefab"));
        Assert.Equal("", Play.Text("AusbildungText"));
        Assert.True(Play.Shown("AlreadyPlayed"));
        // A played job's button no longer opens the chat.
        Play.Do("click Button 1", "wait 1");
        Assert.False(Play.Shown("ChatView"));
        Assert.True(Play.Shown("JobChoosingScreen"));
    }

    [Fact]
    public void GameOverAfterEveryJobShowsTheSummaryAndRecordsTheStats()
    {
        Play.Start();
        // Clicking PlayerDataInputReady with no name typed comes before the game. The statistic
        // read through PlayFabServer.LoggedIn at the end depends on this step.
        Play.Do("click PlayerDataInputReady", "click Game3Button", "wait 2");
        PlayJob(1);
        int firstPoints = Game.TotalPoints;
        Play.Do("click ShowJobScreen", "wait 1");
        // Returning to the job screen with a job still unplayed does not end the game.
        Assert.False(Play.Shown("GameOverPrompt"));
        PlayJob(2);
        // The second job's points text shows only what that job scored: the total minus the first
        // job's points.
        Assert.Equal((Game.TotalPoints - firstPoints).ToString(), Play.Text("Points", 2));
        // After the last job, returning to the job screen opens the summary.
        Play.Do("click ShowJobScreen", "wait 0.1");

        GlobalControl global = GlobalControl.Instance;
        Assert.True(Play.Shown("GameOverPrompt"));
        Assert.True(global.Game3.GameFinished);
        Assert.Equal(Game.TotalPoints, global.Game3.Points);
        Assert.Equal(global.Game3.Points, PlayFabServer.LoggedIn.Statistics["Game_3_Points"]);
        Assert.Equal("Berufe-Chat beendet!", Play.Text("GameOverText"));
        // The summary shows the time left, TimeLimit minus TimePlayed.
        Assert.Equal(Utilities.DisplayTime(global.Game3.TimeLimit - global.Game3.TimePlayed), Play.Text("GameOverTime"));
        Assert.Equal(global.Game3.Points.ToString(), Play.Text("GameOverPoints"));
        // The time bonus is the minutes left, rounded to a whole number, times 100. For example,
        // 300 s left gives 5 × 100 = +500.
        Assert.Equal("Zeitbonus: <b>+" + Mathf.RoundToInt((global.Game3.TimeLimit - global.Game3.TimePlayed) / 60) * 100 + "</b>", Play.Text("TimeBonus"));
        Assert.Equal("Gespielte Berufe: <b>2</b>", Play.Text("JobsPlayed"));
        Assert.Equal("Richtige Antworten: <b>" + Game.CorrectAnswers + "</b>", Play.Text("CorrectPlaced"));
        Assert.Equal("Falsche Antworten: <b>0</b>", Play.Text("WrongPlaced"));
        // Playing both jobs with only correct drops gives ten correct answers and no wrong ones.
        Assert.Equal(10, Game.CorrectAnswers);
        Assert.Equal("Zum Menü", Play.Text("BackToMenuButton"));
        Assert.Equal("Nächstes Spiel", Play.Text("NextGameButton"));
    }

    [Fact]
    public void LeavingAsksFirstAndNextGameLoadsGame1UnlessItIsFinished()
    {
        Play.Start();
        Play.Do("click EnglishButton", "click Game3Button", "wait 2", "click ShowMenuPrompt", "wait 0.1");
        Assert.True(Play.Shown("MenuPrompt"));
        Assert.Equal(new[] { "Do you want to go back to the menu?", "Yes", "No" }, new[] { "DoYouWantToGoBackText", "YesButton", "NoButton" }.Select(n => Play.Text(n)));
        Play.Do("click No");
        Assert.False(Play.Shown("MenuPrompt"));
        Play.Do("click ShowMenuPrompt", "click Yes", "wait 0.1");
        // With no using System, Object here is UnityEngine.Object.
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        Assert.Null(Object.FindObjectOfType<UIManager>());

        // Key V ends the game, which brings up the game over prompt with its NextGame button.
        Play.Do("click Game3Button", "wait 2", "key V", "wait 0.1");
        GlobalControl.Instance.Game1.GameFinished = true;
        Play.Do("click NextGame", "wait 0.1");
        // With Game 1 marked finished, NextGame keeps a UIManager in the scene. With it unmarked,
        // NextGame loads a scene that has neither a UIManager nor a MainMenu.
        Assert.NotNull(Object.FindObjectOfType<UIManager>());
        GlobalControl.Instance.Game1.GameFinished = false;
        Play.Do("click NextGame", "wait 0.1");
        Assert.Null(Object.FindObjectOfType<UIManager>());
        Assert.Null(Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void GameOverByKeyOrTimeWaitsForTheJobScreen()
    {
        // The same check runs twice in one test, once ending by key and once by time. Choose
        // restarts the game each time.
        foreach (bool byTime in new[] { false, true })
        {
            Choose(1);
            // Setting the limit one second past the time already played lets the clock run out
            // during the wait.
            if (byTime) GlobalControl.Instance.Game3.TimeLimit = GlobalControl.Instance.Game3.TimePlayed + 1;
            else Play.Do("key V");
            Play.Do("wait 2");
            // The game is over, but the summary does not appear and nothing is recorded until the
            // job screen is shown.
            Assert.False(Play.Shown("GameOverPrompt"));
            Assert.False(GlobalControl.Instance.Game3.GameFinished);
            Play.Do("key B", "wait 2.5");
            // Play.Do returns the printed output of its commands, which is read below.
            string printed = Play.Do("click ShowJobScreen", "wait 0.1");
            Assert.True(Play.Shown("GameOverPrompt"));
            // The stats are recorded once: eight statistics, each refused before a login.
            Assert.Equal(8, printed.Split("must be logged in").Length - 1);
            Assert.True(GlobalControl.Instance.Game3.GameFinished);
            // Only the job that was played counts.
            Assert.Equal("Gespielte Berufe: <b>1</b>", Play.Text("JobsPlayed"));
        }
    }
}
