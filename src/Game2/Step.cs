/*
 * A placement slot for one chain step in the scene. Every frame, Update paints SelectedMesh with
 * the material for CurrentState. SetState changes the state unless the slot is already Placed,
 * which is final. InitCard labels the slot and marks the last step as Placed from the start.
 */
using TMPro;
using UnityEngine;

namespace Game2
{
    public class Step : MonoBehaviour
    {

        public enum StepState { Default, CanPlace, CantPlace, Placed }

        public int stepId;
        public string CardName;
        public TextMeshPro Title;


        public GameObject SelectedMesh;

        public Material Green;
        public Material Red;
        public Material White;
        public Material Transparent;
        public StepState CurrentState = StepState.Default;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            // The material is reassigned every frame, so a state change shows on the next frame
            // without any extra call.
            switch (CurrentState)
            {
                case StepState.Default:
                    SelectedMesh.GetComponent<Renderer>().material = White;
                    break;
                case StepState.CanPlace:
                    SelectedMesh.GetComponent<Renderer>().material = Green;
                    break;
                case StepState.CantPlace:
                    SelectedMesh.GetComponent<Renderer>().material = Red;
                    break;
                case StepState.Placed:
                    SelectedMesh.GetComponent<Renderer>().material = Transparent;
                    break;

            }
        }

        public void InitCard(int id, string title)
        {
            Title.text = title;
            this.stepId = id;
            CardName = title;
            // Needs GameManager.InitTask to have filled TaskSteps first. With 4 steps, only the
            // slot with id 3 starts as Placed.
            if (stepId == GameManager.Instance.TaskSteps.Count-1) SetState(StepState.Placed);
        }

        public void SetState(StepState state)
        {
            // Placed is permanent: once set, no later call, not even one with Default, changes the
            // state.
            if (CurrentState != StepState.Placed) CurrentState = state;
        }
    }
}
