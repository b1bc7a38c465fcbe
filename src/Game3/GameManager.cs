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
                AManager<GlobalControl>.Instance.Game3.TimePlayed += Time.deltaTime;
                AManager<UIManager>.Instance.TimeText.text = Utilities.DisplayTime(AManager<GlobalControl>.Instance.Game3.TimeLimit - AManager<GlobalControl>.Instance.Game3.TimePlayed);
                if (AManager<GlobalControl>.Instance.Game3.TimePlayed >= AManager<GlobalControl>.Instance.Game3.TimeLimit)
                {
                    StartCoroutine(TriggerGameOver());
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
            yield return new WaitUntil(AManager<UIManager>.Instance.JobChoosingScreen.IsObjectOpened);
            HasStarted = false;
            AManager<GlobalControl>.Instance.Game3.Points = TotalPoints;
            AManager<GlobalControl>.Instance.Game3.GameFinished = true;
            AManager<AnalyticsManager>.Instance.RecordStats();

            AManager<UIManager>.Instance.ShowGameOver(AManager<GlobalControl>.Instance.Game3.TimeLimit - AManager<GlobalControl>.Instance.Game3.TimePlayed,
                TotalPoints,
                CalculateBonus(),
                _jobsPlayed,
                CorrectAnswers,
                WrongAnswers);
        }

        public void FinishJob()
        {
            AManager<UIManager>.Instance.CurrentJob.SetFinished(TotalPoints-PreviousPoints);
            PreviousPoints = TotalPoints;
            HasStarted = false;
            _jobsPlayed++;
            if (_jobsPlayed == AManager<UIManager>.Instance.Jobs.Count)
            {
                StartCoroutine(TriggerGameOver());
            }
        }

        private int CalculateBonus()
        {
            return Mathf.RoundToInt((AManager<GlobalControl>.Instance.Game3.TimeLimit -
                             AManager<GlobalControl>.Instance.Game3.TimePlayed)/60)
                   * AManager<GlobalControl>.Instance.Game3.PointsBonusTime;
        }

    }
}
