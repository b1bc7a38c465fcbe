using CnControls;
using Game1;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace Game1
{
    public class GameManager : AManager<GameManager>
    {
        public GameObject Game1_Target;
        public GameObject Camera;
        public GameObject Crane;

        public int ContainerLimit;

        public bool HasStarted;
        public int CurrentPoints;
        int _wrongContainers;
        int _possibleContainers;
        int _correctContainers;

        public bool TrackingLost;

        void Start()
        {
            if (Game1_Target == null)
            {
                Game1_Target = GameObject.FindGameObjectWithTag("MainTarget");
            }
        }

        void OnDestroy()
        {
            print("Game Manager Destroyed");
        }

        public void SetGameStarted(bool state)
        {
            HasStarted = state;
        }

        void Update()
        {
            if (HasStarted)
            {
                AManager<GlobalControl>.Instance.Game1.TimePlayed += Time.deltaTime;

                if (AManager<GlobalControl>.Instance.Game1.TimePlayed >= AManager<GlobalControl>.Instance.Game1.TimeLimit)
                {
                    AManager<GlobalControl>.Instance.Game1.GameFinished = true;
                }

                if (AManager<GlobalControl>.Instance.Game1.ContainersPlaced == AManager<GlobalControl>.Instance.Game1.ContainerLimit)
                {
                    StartCoroutine(TriggerGameOver());
                    SetGameStarted(false);
                }

            }

            if(TrackingLost && Camera != null)
            {
                Camera.transform.position = new Vector3(0, 1, -0.7f);
                Camera.transform.rotation = Quaternion.Euler(new Vector3(55, 0, 0));
            }

            if (Input.GetKeyDown(KeyCode.V))
            {
                StartCoroutine(TriggerGameOver());
            }
        }

        IEnumerator TriggerGameOver()
        {
            yield return new WaitForSeconds(1f);
            AManager<GlobalControl>.Instance.UpdatePoints(Constants.GameType.Game1, CalculateBonus());
            AManager<GlobalControl>.Instance.Game1.GameFinished = true;
            AManager<AnalyticsManager>.Instance.RecordStats();
            AManager<UIManager>.Instance.ShowGameOver(AManager<GlobalControl>.Instance.Game1.TimePlayed, AManager<GlobalControl>.Instance.Game1.Points, CalculateBonus(), _wrongContainers * AManager<GlobalControl>.Instance.Game1.PointsWrong, _possibleContainers * AManager<GlobalControl>.Instance.Game1.PointsPossible, _correctContainers * AManager<GlobalControl>.Instance.Game1.PointsCorrect);
        }

        public void RestartApp()
        {
            SceneManager.LoadScene(1);
        }

        public void CollectContainerData(int points)
        {
            switch (points)
            {
                case 0:
                    _wrongContainers++;
                    break;
                case 1000:
                    _possibleContainers++;
                    AManager<GlobalControl>.Instance.Game1.ContainersPlaced += 1;
                    break;
                case 2000:
                    _correctContainers++;
                    AManager<GlobalControl>.Instance.Game1.ContainersPlaced += 1;
                    break;
            }

            AManager<GlobalControl>.Instance.UpdatePoints(Constants.GameType.Game1, points);
        }

        int CalculateBonus()
        {
            float timeLeft = AManager<GlobalControl>.Instance.Game1.TimeLimit - AManager<GlobalControl>.Instance.Game1.TimePlayed;

            if (timeLeft < 0) timeLeft = 0;

            return Mathf.RoundToInt(timeLeft / 60) * AManager<GlobalControl>.Instance.Game1.PointsBonusTime;
        }
    }

}
