/*
 * Runs the main menu. It opens and closes tweened panels, copies the player's inputs into
 * GlobalControl and starts the PlayFab login once those inputs are confirmed. It also loads game
 * scenes 1 to 3 after the menu closes. Every frame it refreshes each game's points and time from
 * GlobalControl. It locks the button of any finished game, and once all three are finished it
 * stops the periodic stats upload.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public EasyTween TitleText;
    public EasyTween ImpressumHolder, Game1Tweener, Game2Tweener, Game3Tweener, Impressum, Leaderboard, PlayerData;
    public TextMeshProUGUI Game1Points, Game1Time, Game2Points, Game2Time, Game3Points, Game3Time, GameOverText;
    public Button Game1Button, Game2Button, Game3Button, EnglishButton, GermanButton;
    public GameObject Game1Disabled, Game2Disabled, Game3Disabled;

    [Header("Player Data Input")]

    public TMP_InputField NameInput;
    public TMP_InputField SchultypInput, SchulstufeInput, LandInput;
    public Button PlayerDataInputReady;

    // Use this for initialization
    void Start ()
    {
        ShowElements();
        // Each edit writes the field's full text into GlobalControl, so login and stats always
        // read the latest input.
        NameInput.onValueChanged.AddListener(OnNameInput);
        SchultypInput.onValueChanged.AddListener(OnSchultypInput);
        SchulstufeInput.onValueChanged.AddListener(OnSchulstufeInput);
        LandInput.onValueChanged.AddListener(OnLandInput);

        PlayerDataInputReady.onClick.AddListener(OnDataInputReady);
        EnglishButton.onClick.AddListener(OnEnglishChosen);
        GermanButton.onClick.AddListener(OnGermanChosen);
    }


    void OnEnglishChosen()
    {
        // The chosen language's button is disabled so that only the other language can be picked
        // next.
        EnglishButton.interactable = false;
        GermanButton.interactable = true;
        GameEventManager.TriggerEvent("ChooseEnglish");
    }

    void OnGermanChosen()
    {
        EnglishButton.interactable = true;
        GermanButton.interactable = false;
        GameEventManager.TriggerEvent("ChooseGerman");
    }



    // Update is called once per frame
    void Update ()
	{
	    CheckGameProgress();
	}

    void OnNameInput(string val)
    {
        GlobalControl.Instance.TeamName = NameInput.text;
    }

    void OnSchultypInput(string val)
    {
        GlobalControl.Instance.SchulTyp = SchultypInput.text;
    }

    void OnSchulstufeInput(string val)
    {
        GlobalControl.Instance.SchulStufe = SchulstufeInput.text;
    }

    void OnLandInput(string val)
    {
        GlobalControl.Instance.Land = LandInput.text;
    }

    void OnDataInputReady()
    {
        PlayerData.OpenAnimation();
        // A name of zero or one character is replaced by "Unknown Team " plus a random number.
        if (GlobalControl.Instance.TeamName.Length <= 1)
        {
            GlobalControl.Instance.TeamName = "Unknown Team " + Utilities.RandomInt(1, 5000);
        }
        // The team name is fixed before this call because SetPlayer builds the device ID and
        // display name from it.
        AnalyticsManager.Instance.SetPlayer();
        AnalyticsManager.Instance.PlayfabStarted = true;
    }

    public void ShowImpressum()
    {
        Impressum.OpenAnimation();
    }

    public void CloseImpressum()
    {
        Impressum.CloseAnimation();
    }

    public void CloseLeaderboard()
    {
        Leaderboard.CloseAnimation();
    }

    public void ShowLeaderboard()
    {
        Leaderboard.OpenAnimation();
        // The request runs in the background, so the panel opens before the data arrives and fills
        // in when the callback runs.
        AnalyticsManager.Instance.GetStats();
    }
    

    public void LoadGame1()
    {
        // The number is the scene's build index, which StartScene loads.
        StartCoroutine(StartScene(1));
    }

    public void LoadGame2()
    {
        StartCoroutine(StartScene(2));
    }

    public void LoadGame3()
    {
        StartCoroutine(StartScene(3));
    }

    void ShowElements()
    {
        Game1Tweener.OpenAnimation();
        Game2Tweener.OpenAnimation();
        Game3Tweener.OpenAnimation();
        ImpressumHolder.OpenAnimation();
        TitleText.OpenAnimation();
    }

    void HideElements()
    {
        Game1Tweener.CloseAnimation();
        Game2Tweener.CloseAnimation();
        Game3Tweener.CloseAnimation();
        ImpressumHolder.CloseAnimation();
        TitleText.CloseAnimation();
    }

    IEnumerator StartScene(int scene)
    {
        HideElements();
        // Waits one second so the close tweens can play before the scene changes.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(scene);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void NewGame()
    {
        // CheckGameProgress sets the buttons again on the next frame from each game's finished
        // state.
        GlobalControl.Instance.NewGame();
        Game1Button.interactable = true;
        Game2Button.interactable = true;
        Game3Button.interactable = true;
        AnalyticsManager.Instance.PlayfabStarted = false;
    }

    void CheckGameProgress()
    {
        Game1Points.text = GlobalControl.Instance.Game1.Points.ToString();
        Game2Points.text = GlobalControl.Instance.Game2.Points.ToString();
        Game3Points.text = GlobalControl.Instance.Game3.Points.ToString();

        Game1Time.text = Utilities.DisplayTime(GlobalControl.Instance.Game1.TimePlayed);
        Game2Time.text = Utilities.DisplayTime(GlobalControl.Instance.Game2.TimePlayed);
        Game3Time.text = Utilities.DisplayTime(GlobalControl.Instance.Game3.TimePlayed);

        // While all three games are finished, StopRecordingData runs every frame. Cancelling again
        // changes nothing, and recording restarts only on the next successful login.
        if (GlobalControl.Instance.Game1.GameFinished &&
            GlobalControl.Instance.Game2.GameFinished &&
            GlobalControl.Instance.Game3.GameFinished)
        {
            AnalyticsManager.Instance.StopRecordingData();
            GameOverText.text =
                "Gut geschafft, du hast alle Spiele erfolgreich beendet! Du kannst deine Punkte auf dem Leaderboard sehen";
        }
        else
        {
            GameOverText.text =
                "Du musst alle drei Spiele bis zum Ende spielen, um deine Punkte ins Leaderboard einzutragen.";
        }

        // A finished game's button is disabled and its overlay shown; an unfinished game gets the
        // reverse.
        if (GlobalControl.Instance.Game1.GameFinished)
        {
            Game1Button.interactable = false;
            Game1Disabled.SetActive(true);
        }
        else
        {
            Game1Button.interactable = true;
            Game1Disabled.SetActive(false);
        }
        if (GlobalControl.Instance.Game2.GameFinished)
        {
            Game2Button.interactable = false;
            Game2Disabled.SetActive(true);
        }
        else
        {
            Game2Button.interactable = true;
            Game2Disabled.SetActive(false);
        }
        if (GlobalControl.Instance.Game3.GameFinished)
        {
            Game3Button.interactable = false;
            Game3Disabled.SetActive(true);
        }
        else
        {
            Game3Button.interactable = true;
            Game3Disabled.SetActive(false);
        }

    }
}
