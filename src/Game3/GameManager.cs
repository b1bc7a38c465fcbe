/*
 * Runs Game3's clock and scoring across jobs. While HasStarted, Update adds frame time to
 * GlobalControl's Game3.TimePlayed and shows the time left. Reaching the limit, or finishing every
 * job in UIManager.Jobs, starts TriggerGameOver, which stores the points and opens the game-over
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Vuforia;

namespace Game3
{
    public class GameManager : AManager<GameManager>
    {

        public int TotalPoints;
        /// <summary>
        /// TotalPoints at the end of the last finished job, so TotalPoints minus PreviousPoints is
        /// the current job's score.
        /// </summary>
        public int PreviousPoints;
        public int WrongAnswers;
        public int CorrectAnswers;

        public float TimeLimit;


        public bool HasStarted;

        private int _jobsPlayed;


        void Start()
        {
            
        }

        void Update()
        {

            if (HasStarted)
            {
                GlobalControl.Instance.Game3.TimePlayed += Time.deltaTime;
                UIManager.Instance.TimeText.text = Utilities.DisplayTime(GlobalControl.Instance.Game3.TimeLimit - GlobalControl.Instance.Game3.TimePlayed);
                if (GlobalControl.Instance.Game3.TimePlayed >= GlobalControl.Instance.Game3.TimeLimit)
                {
                    StartCoroutine(TriggerGameOver());
                    // Cleared so this branch, and game over, start only once.
                    HasStarted = false;
                }
            }

            if (Input.GetKeyDown(KeyCode.V))
            {
                StartCoroutine(TriggerGameOver());
            }
        }

        private IEnumerator TriggerGameOver()
        {
            // Waits until the job-choosing screen is open before ending the game.
            yield return new WaitUntil(UIManager.Instance.JobChoosingScreen.IsObjectOpened);
            HasStarted = false;
            GlobalControl.Instance.Game3.Points = TotalPoints;
            GlobalControl.Instance.Game3.GameFinished = true;
            AnalyticsManager.Instance.RecordStats();

            UIManager.Instance.ShowGameOver(GlobalControl.Instance.Game3.TimeLimit - GlobalControl.Instance.Game3.TimePlayed,
                TotalPoints,
                CalculateBonus(),
                _jobsPlayed,
                CorrectAnswers,
                WrongAnswers);
        }

        public void FinishJob()
        {
            // Example: TotalPoints 70 and PreviousPoints 40 give this job 30 points;
            // PreviousPoints then becomes 70.
            UIManager.Instance.CurrentJob.SetFinished(TotalPoints-PreviousPoints);
            PreviousPoints = TotalPoints;
            HasStarted = false;
            _jobsPlayed++;
            if (_jobsPlayed == UIManager.Instance.Jobs.Count)
            {
                StartCoroutine(TriggerGameOver());
            }
        }

        private int CalculateBonus()
        {
            // Whole minutes left times PointsBonusTime: 170 s left is 2.83, rounded to 3, which
            // times a bonus of 10 gives 30; past the limit the result can turn negative.
            return Mathf.RoundToInt((GlobalControl.Instance.Game3.TimeLimit -
                             GlobalControl.Instance.Game3.TimePlayed)/60)
                   * GlobalControl.Instance.Game3.PointsBonusTime;
        }

    }
}
