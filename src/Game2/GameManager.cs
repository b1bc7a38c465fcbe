/*
 * Runs one round of the chain game. At startup it builds an intro chain button for each pair of
 * CSV rows. InitTask then loads the chosen pair into TaskDisplay steps, empty Cards slots and
 * description fields. While HasStarted is set, Update adds play time to the Game2 record in
 * GlobalControl and ends the round at the time limit; AddPoints also ends it once the correct
 * count reaches the step count. TriggerGameOver waits, adds the time and difficulty bonuses,
 * stores the score, records stats and opens the game-over screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game2
{
    public class GameManager : AManager<GameManager>
    {
        [Header("Game Logic")]
        public GameObject TaskPrefab;
        public GameObject ChainIntroPrefab;
        public GameObject FinalImageTarget;

        public string TaskDescription;
        public string TaskSolution;
        public string TaskDifficulty;

        public GameObject SmartTerrain;

        public Card CurrentCollidingCard;

        /// <summary>
        /// Assigned in Start; CreateIntroChain and InitTask read it, so neither may run before
        /// Start.
        /// </summary>
        private CSVImporter csv;
        private bool TaskFinished = false;

        public Material[] Materials;


        [Header("Game Progress")]
        public bool HasStarted;
        public int CurrentPoints;
        /// <summary>
        /// Set only inside TriggerGameOver, from the task's difficulty text.
        /// </summary>
        private int DifficultyPoints;
        public int WrongCount;
        public int CorrectCount;

        /// <summary>
        /// Holds one slot per task step, added as null in InitTask. ResetChain nulls the slots but
        /// keeps the count, so step indexes stay aligned with TaskSteps.
        /// </summary>
        public List<Card> Cards = new List<Card>();
        public List<GameObject> FinishedSteps = new List<GameObject>();
        public List<ChainScript> IntroChains = new List<ChainScript>();

        public List<TaskDisplay> TaskSteps= new List<TaskDisplay>();

        public int PreviousTaskElement;
        int StepId = 1;

        public Vector3 PreviousVector = new Vector3();


        // Start is called before the first frame update
        void Start()
        {
            csv = CSVImporter.Instance;
           
            // Invoke takes the method by name as a string, so renaming CreateIntroChain would
            // break this call without a compile error.
            Invoke("CreateIntroChain", 0.1f);

            GameEventManager.StartListening("ResetChain", ResetChain);
        }

        void ResetChain()
        {
            // Clears counters and card slots, but HasStarted, the TaskSteps list and the play time
            // are left as they are.
            WrongCount = 0;
            CorrectCount = 0;
            CurrentPoints = 0;
            for (int i = 0; i < Cards.Count; i++)
            {
                Cards[i] = null;
            }
        }

        void CreateIntroChain()
        {
            // Each chain uses two rows, so the row count is halved. Button i reads rows i*2 and
            // i*2+1 and takes IntroPositions[i]. With 6 rows this makes 3 buttons, reading rows 0,
            // 2 and 4. An odd last row is dropped by integer division, and IntroPositions needs at
            // least Count/2 entries.
            for (int i = 0; i < csv.ItemList.Count/2; i++)
            {
                GameObject chain = Instantiate(ChainIntroPrefab);
                IntroChains.Add(chain.GetComponent<ChainScript>());
                chain.GetComponent<ChainScript>().InitChainButton(i * 2);
                // Assigning transform.parent keeps the world transform, so the local scale is
                // reset to 1 afterwards.
                chain.transform.parent = UIManager.Instance.ChainChoosingScreen.transform;
                chain.transform.localScale = new Vector3(1, 1, 1);
                chain.GetComponent<RectTransform>().anchoredPosition3D = UIManager.Instance.IntroPositions[i];
            }
        }

        public void SetGameStarted(bool state)
        {
            HasStarted = state;
        }


        // Update is called once per frame
        void Update()
        {
            if (HasStarted)
            {
                GlobalControl.Instance.Game2.TimePlayed += Time.deltaTime;
                UIManager.Instance.TimeCounter.text = Utilities.DisplayTime(GlobalControl.Instance.Game2.TimeLimit - GlobalControl.Instance.Game2.TimePlayed);

                // Clearing HasStarted along with starting the coroutine stops this branch from
                // starting it again on later frames.
                if (GlobalControl.Instance.Game2.TimePlayed >= GlobalControl.Instance.Game2.TimeLimit)
                {
                    StartCoroutine(TriggerGameOver());
                    SetGameStarted(false);
                }
            }

            // The V key starts the game-over sequence at any time, whether or not the round has
            // started.
            if (Input.GetKeyDown(KeyCode.V))
            {
                StartCoroutine(TriggerGameOver());
            }
        }

        public void InitTask(int taskId)
        {
            // taskId is the first row of a pair: step titles and difficulty come from that row,
            // while step descriptions, task description and solution come from row taskId+1.
            CSVImporter.Item taskMaterial = csv.ItemList[taskId];
            CSVImporter.Item taskElement = csv.ItemList[taskId + 1];
            
            for (int i = 0; i < taskMaterial.Steps.Count; i++)
            {
                // Stops at the first empty title, and each step adds both a TaskDisplay and a null
                // card slot, so TaskSteps and Cards grow together. Calling InitTask again appends
                // to both lists instead of replacing them.
                if (taskMaterial.Steps[i].Equals(string.Empty)) break;

                GameObject task = Instantiate(TaskPrefab);
                task.GetComponent<TaskDisplay>().InitTask(i, taskMaterial.Steps[i], taskElement.Steps[i]);
                TaskSteps.Add(task.GetComponent<TaskDisplay>());
                Cards.Add(null);
            }

            TaskDescription = taskElement.Description;
            TaskSolution = taskElement.Solution;

            TaskDifficulty = taskMaterial.Difficulty;
        }

        /// <summary>
        /// An index past the end returns false instead of throwing. The title must equal Name
        /// exactly, which is the part before any '/'.
        /// </summary>
        public bool CheckStep(int step, string title)
        {
            if (TaskSteps.Count > step)
            {
                if (TaskSteps[step].Name.Equals(title)) return true;
                else return false;
            } 
            return false;
        }

        /// <summary>
        /// Unlike CheckStep, this and GetStepDescription do not check the range, so an index past
        /// the end throws.
        /// </summary>
        public bool CheckNextStep(int nextstep)
        {
            return TaskSteps[nextstep].isCorrect;
        }

        public string GetStepDescription(int stepnumber)
        {
            return TaskSteps[stepnumber].Description;
        }

        public void SetTaskState(int step, string state)
        {
            if (step < TaskSteps.Count)
            {
                TaskDisplay t = TaskSteps[step];
                // Unknown state strings are ignored. Only "Correct" also reveals the row, which
                // updates the last-step label through Show.
                switch (state)
                {
                    case "Correct":
                        t.SetCorrect();
                        t.Show();
                        break;
                    case "Wrong":
                        t.SetWrong();
                        break;
                    case "Default":
                        t.SetDefault();
                        break;
                }
            }
        }

        public void AddPoints(int amount)
        {
            // Every call counts as one correct step no matter which step it was. The round ends as
            // soon as the count equals the number of steps.
            CorrectCount++;
            CurrentPoints += amount;
            UIManager.Instance.AnimatePoints(true, amount);
            if(CorrectCount == TaskSteps.Count)
            {
                StartCoroutine(TriggerGameOver());
                SetGameStarted(false);
            }
        }

        public void SubtractPoints(int amount)
        {
            WrongCount++;
            CurrentPoints -= amount;
            UIManager.Instance.AnimatePoints(false, amount);
        }

        IEnumerator TriggerGameOver()
        {
            // Scoring starts 2 s after the trigger and the result is saved 1 s later. HasStarted
            // is cleared here as well, which covers the V-key path.
            yield return new WaitForSeconds(2f);
            SetGameStarted(false);


            // The bonus is chosen by matching the localized Easy and Medium texts; any other text
            // gets the high-difficulty bonus.
            if (TaskDifficulty.Equals(TextManager.Instance.Language.Easy)) DifficultyPoints = GlobalControl.Instance.Game2.PointsBonusEasyDifficulty;
            else if (TaskDifficulty.Equals(TextManager.Instance.Language.Medium)) DifficultyPoints = GlobalControl.Instance.Game2.PointsBonusMediumDifficulty;
            else DifficultyPoints = GlobalControl.Instance.Game2.PointsBonusHighDifficulty;

            // CalculateBonus runs again for the game-over screen. It gives the same value there
            // because Update stops adding time once HasStarted is false.
            CurrentPoints += CalculateBonus() + DifficultyPoints;

            yield return new WaitForSeconds(1f);

            GlobalControl.Instance.Game2.Points = CurrentPoints;
            GlobalControl.Instance.Game2.GameFinished = true;
            AnalyticsManager.Instance.RecordStats();
            // The wrong and correct figures are the counts multiplied by the configured
            // PointsWrong and PointsCorrect, not the amounts actually passed to AddPoints and
            // SubtractPoints.
            UIManager.Instance.ShowGameOver(GlobalControl.Instance.Game2.TimeLimit - GlobalControl.Instance.Game2.TimePlayed, CurrentPoints, CalculateBonus(), DifficultyPoints, (WrongCount * GlobalControl.Instance.Game2.PointsWrong), CorrectCount * GlobalControl.Instance.Game2.PointsCorrect);
        }

        int CalculateBonus()
        {
            // Remaining minutes are rounded to the nearest whole number, with halves going to the
            // even number, and then multiplied by PointsBonusTime. With a 300 s limit, 170 s
            // played gives 130/60 = 2.17, so 2 bonus units; 150 s played gives 2.5, also 2. A
            // round that ran out of time gets about 0.
            return Mathf.RoundToInt((GlobalControl.Instance.Game2.TimeLimit - GlobalControl.Instance.Game2.TimePlayed) / 60) * GlobalControl.Instance.Game2.PointsBonusTime;
        }
    }
}
