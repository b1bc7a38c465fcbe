/*
 * One row of the task list UI for a chain step. InitTask splits the title, fills the name, number
 * and description, places the row under UIManager.TaskDisplayParent and hides it. Show reveals the
 * row at the top and reports it as the last step, and isCorrect records whether the step is
 * solved. On the "ResetChain" event the row returns to its hidden default state.
 */
using TMPro;
using UnityEngine;

namespace Game2
{
    public class TaskDisplay : MonoBehaviour
    {
        public int StepId;

        public string Name;
        public string Location;
        public string Description;

        public bool isCorrect;
        public GameObject Visuals;
        public TextMeshProUGUI TaskNumber;
        public TextMeshProUGUI TaskName;

        public void InitTask(int id, string title, string description)
        {
            // "Pump/Cellar" gives Name "Pump", Location "Cellar" and the label "Pump, Cellar".
            // Parts after a second slash are dropped, and a title without a slash is used whole.
            string[] splitted = title.Split('/');


            if (splitted.Length > 1)
            {
                Name = splitted[0];
                Location = splitted[1];
                TaskName.text = Name + ", " + Location;
            }
            else
            {
                Name = title;
                Location = string.Empty;
                TaskName.text = Name;
            }
            


            this.Description = description;

            this.StepId = id;
            // The shown number is one-based: StepId 0 displays "1".
            TaskNumber.text = string.Empty + (StepId+1);


            SetDefault();
            transform.parent = UIManager.Instance.TaskDisplayParent.transform;
            transform.localScale = new Vector3(1, 1, 1);
            transform.localPosition = new Vector3(0, 0, 0);
            this.name = Name;

            Hide();
        }

        public void Hide()
        {
            Visuals.SetActive(false);
            // Only step 0 writes the last-step label while hiding. After init or a reset, the
            // collapsed list therefore shows step 1.
            if (StepId == 0)
            {
                UIManager.Instance.SetLastStep(TaskName.text, TaskNumber.text);
            }
        }

        public void Show()
        {
            Visuals.SetActive(true);
            // Moving to first sibling puts the most recently shown step at the top of the list.
            transform.SetAsFirstSibling();
            UIManager.Instance.SetLastStep(TaskName.text, TaskNumber.text);
        }

        public void SetCorrect()
        {
            isCorrect = true;
        }

        public void SetWrong()
        {
            isCorrect = false;
        }

        /// <summary>
        /// SetDefault and SetWrong both just clear isCorrect; neither changes what is shown.
        /// </summary>
        public void SetDefault()
        {
            isCorrect = false;
        }

        void ResetChain()
        {
            SetDefault();
            Hide();
        }

        // Awake is called when the display is made, also under the collapsed task list
        void Awake()
        {
            GameEventManager.StartListening("ResetChain", ResetChain);
        }
    }
}
