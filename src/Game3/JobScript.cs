/*
 * One card on the job-choosing screen. Init fills it from the CSV row and avatar at the same
 * index, clicking it calls UIManager.ChooseJob, and SetFinished marks it played and shows its
 * points.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game3
{
    public class JobScript : MonoBehaviour
    {
        public int JobId;
        public Image JobImage;
        public TextMeshProUGUI JobTitle;
        public TextMeshProUGUI Points;
        public Button Button;
        public GameObject AlreadyPlayed;
        public bool Finished;
        public int JobPoints;
        public void Init(int id)
        {
            JobId = id;

            // Titel must hold at least one comma; its first two parts go on two lines, and any
            // further parts are dropped.
            string[] titleLines = CSVImporter.Instance.ItemList[JobId].Titel.Split(',');
            JobTitle.text = titleLines[0] + "\n" + titleLines[1];

            JobImage.sprite = UIManager.Instance.AvatarImages[JobId];
            // Grows the card from the small scale LoadJobScreen gives it.
            transform.DOScale(new Vector3(1, 1, 1), 2f);
        }

        public void SetFinished(int points)
        {
            AlreadyPlayed.SetActive(true);
            Button.interactable = false;
            JobPoints = points;
            Finished = true;
            Points.text = JobPoints.ToString();
        }
        // Use this for initialization
        void Start()
        {
            AlreadyPlayed.SetActive(false);
            Button.onClick.AddListener(() =>
            {
                UIManager.Instance.ChooseJob();
            });
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
