/*
 * Drives all Game2 screens: the intro panels slid with DOTween, the chain chooser, the chosen
 * chain's description, the hints panel that pages through task and step texts, the task list,
 * point popups and the game-over summary. The flow goes through the intro panels, the chain
 * chooser and the chain description to StartGame. After that, GameManager calls back into
 * AnimatePoints and ShowGameOver. Every frame the score label is refreshed from GameManager, and
 * the scene buttons load scenes by build index.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game2
{
    public class UIManager : AManager<UIManager>
    {
        public TextMeshProUGUI DebugText;
        public Canvas MainCanvas;
        public GameObject ClickStopper;

        [Header("Avatar")]
        public GameObject ResultObject;

        public EasyTween AvatarTween;
        public EasyTween TipsButton;

        public TextMeshProUGUI CurrentStepDescription;
        public TextMeshProUGUI CurrentStepNumber;

        [Header("TaskDisplay")]
        public GameObject TaskDisplayParent;
        public RectTransform TaskLine;

        public TextMeshProUGUI TimeCounter;
        public TextMeshProUGUI PlayerPoints;

        public RectTransform TaskScrollView;
        public Button ExpandViewButton;
        public Button CollapseViewButton;
        public GameObject LastStep;
        public TextMeshProUGUI LastStepName;
        public TextMeshProUGUI LastStepNumber;

        /// <summary>
        /// -1 means the overall task text is shown and 0..Count-1 are step indexes.
        /// GetPreviousStepDescription can also set it to Count, which likewise stands for the task
        /// text.
        /// </summary>
        int _currentStep = 0;

        [Header("Intro Menu")]
        public EasyTween IntroAvatar;
        public EasyTween IntroPanel;
        public EasyTween MenuPrompt;
        public EasyTween ChainChoosingScreen;
        public RectTransform IntroGameDescription;

        public TextMeshProUGUI IntroGameDescrText;

        public Vector3[] IntroPositions;
        public RectTransform[] IntroPanels;
        public GameObject PreviousButton;
        public GameObject NextButton;

        /// <summary>
        /// Index of the intro panel on screen; it equals IntroPanels.Length once the chain chooser
        /// has opened.
        /// </summary>
        int currentPanel = 0;
        public ChainScript ChosenChain;

        [Header("Game Over Menu")]
        public EasyTween GameOverPrompt;

        public TextMeshProUGUI GameOverText;
        public TextMeshProUGUI GameOverPoints;
        public TextMeshProUGUI GameOverBonus;
        public TextMeshProUGUI GameOverTime;
        public TextMeshProUGUI WrongPlaced;
        public TextMeshProUGUI DifficultyPoints;
        public TextMeshProUGUI CorrectPlaced;

        // Start is called before the first frame update
        void Start()
        {
            Invoke("LoadDescriptions", 1f);
            // ResultObject is only a template and stays inactive; AnimatePoints clones it and
            // activates each copy.
            ResultObject.SetActive(false);
            IntroAvatar.OpenAnimation();
            IntroPanels[0].DOAnchorPos3D(new Vector3(0, 0, 0), 1f);
            PreviousButton.SetActive(false);
            ClickStopper.SetActive(false);
            CollapseScrollView();
            ExpandViewButton.onClick.AddListener(ExpandScrollView);
            CollapseViewButton.onClick.AddListener(CollapseScrollView);
        }

        // Update is called once per frame
        void Update()
        {
            PlayerPoints.text = GameManager.Instance.CurrentPoints + string.Empty;
        }

        public void NextIntroPanel()
        {
            // Advancing slides the old panel to x -1500 and going back slides it to +1500. One
            // step past the last panel opens the chooser and hides both nav buttons. Calls beyond
            // that match neither branch and do nothing.
            currentPanel++;
            if (currentPanel < IntroPanels.Length)
            {
                IntroPanels[currentPanel].DOAnchorPos3D(new Vector3(0, 0, 0), 1f);
                IntroPanels[currentPanel - 1].DOAnchorPos3D(new Vector3(-1500, 0, 0), 1f);

                PreviousButton.SetActive(currentPanel > 0);
            }
            else if (currentPanel == IntroPanels.Length)
            {
                IntroPanels[currentPanel-1].DOAnchorPos3D(new Vector3(-1500, 0, 0), 1f);
                ChainChoosingScreen.OpenAnimation();

                IntroAvatar.CloseAnimation();

                PreviousButton.SetActive(false);
                NextButton.SetActive(false);
            }

        }

        public void PreviousIntroPanel()
        {
            // currentPanel must not drop below 0. PreviousButton is hidden whenever it reaches 0.
            currentPanel--;
            IntroPanels[currentPanel].DOAnchorPos3D(new Vector3(0, 0, 0), 1f);
            IntroPanels[currentPanel + 1].DOAnchorPos3D(new Vector3(1500, 0, 0), 1f);

            PreviousButton.SetActive(currentPanel>0);
        }

        public void ChooseChain()
        {
            // Requires that the click came through the EventSystem from an object with a
            // ChainScript among its parents.
            ChosenChain = EventSystem.current.currentSelectedGameObject.GetComponentInParent<ChainScript>();
            // Disabling the button and showing ClickStopper for 2 s keeps a second chain from
            // being chosen during the transition.
            ChosenChain.ChooseButton.interactable = false;

            StartCoroutine(StopClicks());

            // ChainId is the first row of its pair; InitTask reads both that row and the next.
            GameManager.Instance.InitTask(ChosenChain.ChainId);
            ChainChoosingScreen.CloseAnimation();
            IntroGameDescrText.text = ChosenChain.Description;
            IntroAvatar.OpenAnimation();
            IntroGameDescription.DOAnchorPos3D(new Vector3(0, 0, 0), 1f);
        }

        IEnumerator StopClicks()
        {
            ClickStopper.SetActive(true);
            yield return new WaitForSeconds(2f);
            ClickStopper.SetActive(false);
        }

        public void StartGame()
        {
            IntroPanel.OpenAnimation();
            CurrentStepDescription.text = GameManager.Instance.TaskDescription;
            GameManager.Instance.SetGameStarted(true);
        }

        public void ScaleTaskLine(int stepId)
        {
            // Sizes the line to cover stepId+1 rows of 50 units with 7.5-unit gaps. For stepId 2
            // the height is 3*50+2*7.5 = 165 and the y position is -75-15 = -90.
            TaskLine.anchoredPosition = new Vector2(TaskLine.anchoredPosition.x, (stepId + 1) * -25 - ((stepId) * 7.5f));
            TaskLine.sizeDelta = new Vector2(TaskLine.sizeDelta.x, (stepId + 1) * 50 + ((stepId) * 7.5f));
        }

        private void LoadDescriptions()
        {
            CurrentStepDescription.text = GameManager.Instance.TaskDescription;
            CurrentStepNumber.text = TextManager.Instance.Language.Task;
            AvatarTween.OpenAnimation();
            // Starting at -1 means the first Next shows step 1.
            _currentStep = -1;
        }

        public void GetNextStepDescription()
        {

            // Next cycles task, step 1, ..., last step, task. With 3 steps, _currentStep goes -1,
            // 0, 1, 2, -1.
            if (_currentStep == GameManager.Instance.TaskSteps.Count - 1)
            {
                _currentStep = -1;
                CurrentStepDescription.text = GameManager.Instance.TaskDescription;
                CurrentStepNumber.text = TextManager.Instance.Language.Task;
            }
            else if (_currentStep < GameManager.Instance.TaskSteps.Count - 1)
            {
                _currentStep++;
                CurrentStepDescription.text = GameManager.Instance.GetStepDescription(_currentStep);
                CurrentStepNumber.text = TextManager.Instance.Language.Card + " <color=red>" + (_currentStep + 1) + "</color> " + TextManager.Instance.Language.From + " " + GameManager.Instance.TaskSteps.Count;

            }
            else if (_currentStep == GameManager.Instance.TaskSteps.Count)
            {
                // Reached after GetPreviousStepDescription has stored the task text as Count; Next
                // then continues at step 1.
                _currentStep = 0;
                CurrentStepDescription.text = GameManager.Instance.GetStepDescription(_currentStep);
                CurrentStepNumber.text = TextManager.Instance.Language.Card + " <color=red>" + (_currentStep + 1) + "</color> " + TextManager.Instance.Language.From + " " + GameManager.Instance.TaskSteps.Count;
            }
        }

        public void GetPreviousStepDescription()
        {
            // Going backwards, the task text is stored as Count rather than -1, so from the task
            // Previous moves to the last step. With 3 steps: -1 becomes 3 and the display shows
            // step 3, then steps 2 and 1, then back to the task at 3.
            if (_currentStep == -1) _currentStep = GameManager.Instance.TaskSteps.Count;
            if (_currentStep <= 0)
            {
                _currentStep = GameManager.Instance.TaskSteps.Count;
                CurrentStepDescription.text = GameManager.Instance.TaskDescription;
                CurrentStepNumber.text = TextManager.Instance.Language.Task;
            }
            else if (_currentStep > 0)
            {
                _currentStep--;
                CurrentStepDescription.text = GameManager.Instance.GetStepDescription(_currentStep);
                CurrentStepNumber.text = TextManager.Instance.Language.Card + " <color=red>"+ (_currentStep + 1) + "</color> " + TextManager.Instance.Language.From + " " + GameManager.Instance.TaskSteps.Count;
            }
        }

        public void ResetChain()
        {
            // The event reaches GameManager and every TaskDisplay; the list is then collapsed,
            // which shows the last-step summary again.
            GameEventManager.TriggerEvent("ResetChain");
            CollapseScrollView();
        }

        public void HideTips()
        {
            AvatarTween.CloseAnimation();
            TipsButton.OpenAnimation();
        }

        public void ShowTips()
        {
            AvatarTween.OpenAnimation();
            TipsButton.CloseAnimation();
        }

        public void AnimatePoints(bool result, int amount)
        {
            // Each call creates its own popup, which destroys itself, so popups from rapid calls
            // can overlap.
            GameObject newResult = Instantiate(ResultObject);
            newResult.SetActive(true);
            newResult.GetComponent<ResultAnimation>().Init(result, amount);
        }

        public void SetLastStep(string name, string number)
        {
            LastStepName.text = name;
            LastStepNumber.text = number;
        }

        public void ExpandScrollView()
        {
            // When expanded, the view is 400 units tall at y -200. When collapsed it is hidden
            // with zero height, and the last-step summary shows instead.
            TaskScrollView.anchoredPosition = new Vector2(TaskScrollView.anchoredPosition.x, -200f);
            TaskScrollView.sizeDelta = new Vector2(TaskScrollView.sizeDelta.x, 400f);
            TaskScrollView.gameObject.SetActive(true);
            ExpandViewButton.gameObject.SetActive(false);
            CollapseViewButton.gameObject.SetActive(true);
            LastStep.SetActive(false);
        }

        public void CollapseScrollView()
        {
            TaskScrollView.gameObject.SetActive(false);
            TaskScrollView.anchoredPosition = new Vector2(TaskScrollView.anchoredPosition.x, 0f);
            TaskScrollView.sizeDelta = new Vector2(TaskScrollView.sizeDelta.x, 0f);
            ExpandViewButton.gameObject.SetActive(true);
            CollapseViewButton.gameObject.SetActive(false);
            LastStep.SetActive(true);

        }


        /* ================== MENU PROMPT ================== */
        public void ShowMenuPrompt()
        {
            // The check keeps the open animation from replaying while the prompt is already open.
            if (!MenuPrompt.IsObjectOpened())
            {
                MenuPrompt.OpenAnimation();
            }
        }

        /// <summary>
        /// Wrong is shown with a minus sign and the others with a plus. The values arrive already
        /// multiplied by their point rates.
        /// </summary>
        public void ShowGameOver(float time, int points, int bonus, int diffP, int wrong, int correct)
        {
            GameOverTime.text = Utilities.DisplayTime(time);
            GameOverPoints.text = points.ToString();
            GameOverText.text = TextManager.Instance.Language.Game2_GameOverText;
            GameOverBonus.text = TextManager.Instance.Language.Game2_OverBonus + ": <b>+" + bonus + "</b>";
            DifficultyPoints.text = TextManager.Instance.Language.DifficultyPoints + ": <b>+" + diffP + "</b>";
            WrongPlaced.text = TextManager.Instance.Language.WrongPlaced + ": <b>-" + wrong + "</b>";
            CorrectPlaced.text = TextManager.Instance.Language.CorrectPlaced + ": <b>+" + correct + "</b>";

            GameOverPrompt.OpenAnimation();
        }

        public void CloseMenuPrompt()
        {
            if (MenuPrompt.IsObjectOpened())
            {
                MenuPrompt.CloseAnimation();
            }
        }
        public void RestartApp()
        {
            // Scenes are loaded by build index: 1 here, 0 for MainMenu, and 3 for NextLevel only
            // while Game3 is not finished.
            SceneManager.LoadScene(1);
        }

        public void NextLevel()
        {
            if (!GlobalControl.Instance.Game3.GameFinished) SceneManager.LoadScene(3);
        }
        public void MainMenu()
        {
            // Stops the round first so the timer no longer runs before the scene changes.
            GameManager.Instance.SetGameStarted(false);
            SceneManager.LoadScene(0);
        }
    }
}
