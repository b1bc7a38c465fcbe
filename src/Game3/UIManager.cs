/*
 * Drives Game3's screens. Start builds one job card per CSV row. ChooseJob opens the chat for the
 * clicked card and starts GameManager's clock, and ShowJobScreen stops it, closes the chat panels
 * and resets the chat and its strings. Update shows the current job's points and picks the info
 * panel's title and text from ChatManager's state. FinishJob closes a job through GameManager, and
 * ShowGameOver fills the game-over prompt with the values GameManager passes in.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game3
{
    public class UIManager : AManager<UIManager>
    {
        [Header("Chat View")]
        public TextMeshProUGUI Title;
        public TextMeshProUGUI PointsText;
        public TextMeshProUGUI TimeText;
        public TextMeshProUGUI InfoTitle;
        public TextMeshProUGUI InfoText;
        public TextMeshProUGUI AusbildungText;
        public EasyTween PointTextDisplay;
        public EasyTween AusbildungDisplay;
        public EasyTween ChatView;
        public EasyTween InfoDisplay;
        public Image ChatAvatar;
        public string IntroString;
        /// <summary>
        /// Shown as the info text in the Aufgaben state and cleared by ResetUi.
        /// </summary>
        public string AufgabenString;
        public string EigenschaftenString;
        public string ResultString;

        [Header("Job Choosing")]
        public List<GameObject> Jobs = new List<GameObject>();
        public EasyTween JobChoosingScreen;
        public GameObject JobPrefab;
        public JobScript CurrentJob;
        /// <summary>
        /// Indexed by job id, so JobPositions and AvatarImages need at least one entry per CSV row.
        /// </summary>
        public Vector3[] JobPositions;
        public Sprite[] AvatarImages;

        [Header("Main Menu Prompt")]
        public EasyTween MenuPrompt;
        public Button MainMenuButton;
        public Button JobMenuButton;
        public Button MenuYes;

        [Header("Game Over Menu")]
        public EasyTween GameOverPrompt;
        public TextMeshProUGUI GameOverText;
        public TextMeshProUGUI GameOverPoints;
        public TextMeshProUGUI TimeBonus;
        public TextMeshProUGUI GameOverTime;
        public TextMeshProUGUI WrongPlaced;
        public TextMeshProUGUI JobsPlayed;
        public TextMeshProUGUI CorrectPlaced;

        public GameObject ClickStopper;

        // Use this for initialization
        void Start()
        {
            LoadJobScreen();
            ClickStopper.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {

            // Shows only the current job's points, not the running total.
            PointsText.text = (GameManager.Instance.TotalPoints - GameManager.Instance.PreviousPoints).ToString();

            switch (ChatManager.Instance.CurrentState)
            {
                case ChatManager.ChatState.Intro:
                    InfoText.text = global::TextManager.Instance.Language.Game3_ShortInformationText;
                    InfoTitle.text = global::TextManager.Instance.Language.Game3_ShortInformation;
                    break;
                case ChatManager.ChatState.Aufgaben:
                    InfoText.text = AufgabenString;
                    InfoTitle.text = global::TextManager.Instance.Language.Game3_Tasks;
                    break;
                case ChatManager.ChatState.Eigenschaften:
                    InfoText.text = EigenschaftenString;
                    InfoTitle.text = global::TextManager.Instance.Language.Game3_Qualities;
                    break;
                case ChatManager.ChatState.Result:
                    InfoText.text = global::TextManager.Instance.Language.Game3_YourFutureProfessionText;
                    InfoTitle.text = global::TextManager.Instance.Language.Game3_YourFutureProfession;
                    break;
                default:
                    break;
            }


        

            if (Input.GetKeyDown(KeyCode.B))
            {
                // The B key ends the current job through the same coroutine.
                StartCoroutine(FinishJob());
            }
        }

        /// <summary>
        /// Scores the job first, then opens AusbildungDisplay after two seconds.
        /// </summary>
        public IEnumerator FinishJob()
        {
            GameManager.Instance.FinishJob();
            yield return new WaitForSeconds(2f);
            AusbildungDisplay.OpenAnimation();
        }

        /// <summary>
        /// Keeps ClickStopper active for two seconds after a job is chosen, while the screens
        /// animate.
        /// </summary>
        private IEnumerator StopClicks()
        {
            ClickStopper.SetActive(true);
            yield return new WaitForSeconds(2f);
            ClickStopper.SetActive(false);
        }

        public void ShowGameOver(float time, int points, int bonus, int jobsPlayed, int correct, int wrong)
        {
            GameOverText.text = global::TextManager.Instance.Language.Game3_GameOverText;
            GameOverTime.text = Utilities.DisplayTime(time);
            GameOverPoints.text = points.ToString();
            // The labels use TextMeshPro rich text, so <b> renders the value in bold.
            TimeBonus.text = global::TextManager.Instance.Language.Game3_TimeBonusText + ": " + "<b>"+"+" + bonus+"</b>";
            JobsPlayed.text = global::TextManager.Instance.Language.Game3_JobsPlayedText + ": " + "<b>" + jobsPlayed+"</b>";
            CorrectPlaced.text = global::TextManager.Instance.Language.Game3_CorrectPlacedText + ": " + "<b>" + correct+"</b>";
            WrongPlaced.text = global::TextManager.Instance.Language.Game3_WrongPlacedText + ": " + "<b>" + wrong+"</b>";
            GameOverPrompt.OpenAnimation();
        }

        public void ShowJobScreen()
        {
            GameManager.Instance.HasStarted = false;
            JobChoosingScreen.OpenAnimation();
            // Each panel is closed only if open, so its close animation does not run on a panel
            // that is already closed.
            if (ChatView.IsObjectOpened())
            {
                ChatView.CloseAnimation();
            }

            if (InfoDisplay.IsObjectOpened())
            {
                InfoDisplay.CloseAnimation();
            }

            if (PointTextDisplay.IsObjectOpened())
            {
                PointTextDisplay.CloseAnimation();
            }
            if (AusbildungDisplay.IsObjectOpened())
            {
                AusbildungDisplay.CloseAnimation();
            }

            CloseMenuPrompt();
            ChatManager.Instance.ResetChat();

            // Clears the strings for the next job.
            ResetUi();
        }

        private void ResetUi()
        {
            AufgabenString = string.Empty;
            EigenschaftenString = string.Empty;
            AusbildungText.text = string.Empty;
        }

        public void NextGame()
        {

            // Loads scene 1 only while Game1 is unfinished; otherwise the call does nothing.
            if (!GlobalControl.Instance.Game1.GameFinished)
            {
                SceneManager.LoadScene(1);
            }

        }

        public void MainMenu()
        {
            SceneManager.LoadScene(0);
            // LoadScene finishes on the next frame, so this call still runs on the current scene's
            // prompt.
            CloseMenuPrompt();
        }

        private void LoadJobScreen()
        {
            JobChoosingScreen.OpenAnimation();
            for (int i = 0; i < CSVImporter.Instance.ItemList.Count; i++)
            {
                var job = Instantiate(JobPrefab);
                // Parented before positioning so anchoredPosition3D is relative to the job screen.
                job.transform.parent = JobChoosingScreen.transform;
                // Starts tiny so JobScript.Init's scale tween grows it into view.
                job.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);


                job.GetComponent<RectTransform>().anchoredPosition3D = JobPositions[i];
                job.GetComponent<JobScript>().Init(i);
                Jobs.Add(job);
            }


        }

        public void ChooseJob()
        {
            // The clicked button is the selected object; GetComponentInParent finds the JobScript
            // on it or above it.
            CurrentJob = EventSystem.current.currentSelectedGameObject.GetComponentInParent<JobScript>();
            ChatManager.Instance.ChooseJob(CurrentJob.JobId);
            // Disables the card's button so it cannot be chosen again.
            CurrentJob.Button.interactable = false;
            StartCoroutine(StopClicks());
            JobChoosingScreen.CloseAnimation();
            ChatAvatar.sprite = AvatarImages[CurrentJob.JobId];
            ChatView.OpenAnimation();
            InfoDisplay.OpenAnimation();
            PointTextDisplay.OpenAnimation();
            // Starts GameManager's clock; ShowJobScreen and FinishJob clear it.
            GameManager.Instance.HasStarted = true;
        }

        public void ShowMenuPrompt()
        {
            // Opens the prompt only when it is closed; CloseMenuPrompt mirrors this.
            if (!MenuPrompt.IsObjectOpened())
            {
                MenuPrompt.OpenAnimation();
            }
        }

        public void CloseMenuPrompt()
        {
            if (MenuPrompt.IsObjectOpened())
            {
                MenuPrompt.CloseAnimation();
            }
        }
    }

}
