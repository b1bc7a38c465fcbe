/*
 * Tracks the round. While HasStarted, it adds frame time to GlobalControl's Game1 record. When
 * ContainersPlaced reaches ContainerLimit, it stops the round and starts TriggerGameOver.
 * CollectContainerData receives each placed container's points, counts them per category and
 * forwards them. The game-over screen multiplies those counts by per-category point values and
 * adds a bonus for unused minutes. While TrackingLost is set, the camera is pinned to a fixed
 * pose.
 */
using CnControls;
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
                GlobalControl.Instance.Game1.TimePlayed += Time.deltaTime;

                // Reaching the time limit only sets GameFinished; it does not start game over.
                if (GlobalControl.Instance.Game1.TimePlayed >= GlobalControl.Instance.Game1.TimeLimit)
                {
                    GlobalControl.Instance.Game1.GameFinished = true;
                }

                if (GlobalControl.Instance.Game1.ContainersPlaced == GlobalControl.Instance.Game1.ContainerLimit)
                {
                    StartCoroutine(TriggerGameOver());
                    // Clearing HasStarted makes this block run once, so TriggerGameOver is not
                    // started again next frame. It also stops TimePlayed and halts crane input in
                    // CraneControl.FixedUpdate.
                    SetGameStarted(false);
                }

            }

            if(TrackingLost && Camera != null)
            {
                // Set every frame while tracking is lost, overriding any other camera movement.
                Camera.transform.position = new Vector3(0, 1, -0.7f);
                Camera.transform.rotation = Quaternion.Euler(new Vector3(55, 0, 0));
            }

            // V starts game over at any time without stopping the round.
            if (Input.GetKeyDown(KeyCode.V))
            {
                StartCoroutine(TriggerGameOver());
            }
        }

        IEnumerator TriggerGameOver()
        {
            yield return new WaitForSeconds(1f);
            // The bonus is computed here and again for the screen. After the limit check has
            // stopped the round, TimePlayed no longer grows, so both calls agree.
            GlobalControl.Instance.UpdatePoints(Constants.GameType.Game1, CalculateBonus());
            GlobalControl.Instance.Game1.GameFinished = true;
            AnalyticsManager.Instance.RecordStats();
            UIManager.Instance.ShowGameOver(GlobalControl.Instance.Game1.TimePlayed, GlobalControl.Instance.Game1.Points, CalculateBonus(), _wrongContainers * GlobalControl.Instance.Game1.PointsWrong, _possibleContainers * GlobalControl.Instance.Game1.PointsPossible, _correctContainers * GlobalControl.Instance.Game1.PointsCorrect);
        }

        public void RestartApp()
        {
            // Loads the scene at build index 1.
            SceneManager.LoadScene(1);
        }

        public void CollectContainerData(int points)
        {
            // Only 0, 1000 and 2000 are counted, and only the last two count as placed. Any other
            // value is still added to the points below.
            switch (points)
            {
                case 0:
                    _wrongContainers++;
                    break;
                case 1000:
                    _possibleContainers++;
                    GlobalControl.Instance.Game1.ContainersPlaced += 1;
                    break;
                case 2000:
                    _correctContainers++;
                    GlobalControl.Instance.Game1.ContainersPlaced += 1;
                    break;
            }

            GlobalControl.Instance.UpdatePoints(Constants.GameType.Game1, points);
        }

        int CalculateBonus()
        {
            float timeLeft = GlobalControl.Instance.Game1.TimeLimit - GlobalControl.Instance.Game1.TimePlayed;

            if (timeLeft < 0) timeLeft = 0;

            // Example: TimeLimit 300 and TimePlayed 200 leave 100 s, and 1.67 minutes rounds to 2,
            // giving 2 * PointsBonusTime. Negative time left was clamped to zero above.
            return Mathf.RoundToInt(timeLeft / 60) * GlobalControl.Instance.Game1.PointsBonusTime;
        }
    }

}
