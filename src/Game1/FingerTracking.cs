/*
 * Turns mouse clicks and the first touch into crane commands. Update ignores input over UI. It
 * then raycasts from the main camera and sends each press start to DoRayCast_SingleEvent, each
 * held frame to DoRayCast_ContinuousEvent and each release to DoRayCast_EndEvent. The handlers
 * branch on the hit object's tag and call CraneControl, mostly only when the UI touch toggle is
 * on.
 */
using UnityEngine;

namespace Game1
{
    public class FingerTracking : MonoBehaviour
    {
        RaycastHit hit;
        RaycastHit hitMouse;

        public CraneControl CraneBehaviour;

        void Start()
        {
            // Replaces any Inspector reference with the first CraneControl found in the scene.
            CraneBehaviour = FindObjectOfType<CraneControl>();
        }

        void Update()
        {
            // The first call checks the mouse pointer; the second checks pointer id 0, the first
            // touch.
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0))
            {

                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    DoRayCast_SingleEvent(ray);
                }

                if (Input.GetMouseButton(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    DoRayCast_ContinuousEvent(ray);
                }

                if (Input.GetMouseButtonUp(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    DoRayCast_EndEvent(ray);
                }

                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        DoRayCast_SingleEvent(ray);
                    }
                }

                if (Input.touchCount > 0)
                {
                    // A touch counts as held only in the Stationary phase, so a moving finger
                    // sends no continuous event.
                    if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        DoRayCast_ContinuousEvent(ray);
                    }
                }

                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        DoRayCast_EndEvent(ray);
                    }
                }
            }
        }

        void DoRayCast_EndEvent(Ray ray)
        {
        }

        /// <summary>
        /// Holding on the crane keeps rotating it every frame.
        /// </summary>
        void DoRayCast_ContinuousEvent(Ray ray)
        {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                string tag = hit.transform.tag;

                if (tag == "Crane" && UIManager.Instance.ToggleTouch.isOn)
                {
                    CraneBehaviour.RotateOnTouch();
                }
            }
        }

        void DoRayCast_SingleEvent(Ray ray)
        {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                string tag = hit.transform.tag;

                // Blocked while CanMove is false, so a tap cannot retarget the crane during a lift
                // or drop.
                if (tag == "MovementPlane" && CraneBehaviour.CanMove && UIManager.Instance.ToggleTouch.isOn)
                {
                    CraneBehaviour.AddMovementLocation(hit.point);
                }

                if (tag == "Item")
                {
                    // Tapping the item already under the head lifts it; any tapped item is also
                    // selected.
                    if (hit.transform.gameObject == CraneBehaviour.CurrentItem)
                    {
                        CraneBehaviour.TryLift();
                    }

                    hit.transform.gameObject.GetComponent<ItemType>().SelectItem();
                }

                if (tag == "Crane")
                {
                    if (UIManager.Instance.ToggleTouch.isOn)
                    {
                        CraneBehaviour.RotateOnTouch();

                    }

                    // Tapping the crane while it carries something reselects the carried item.
                    if (CraneBehaviour.HasItem) CraneBehaviour.CurrentItem.GetComponent<ItemType>().SelectItem();
                }


                if (tag == "DropPoint")
                {
                    UIManager.Instance.ShowVehicleText(hit.transform.name);
                    // The vehicle text shows on every tap. A drop needs the head to be over a drop
                    // point, and DropItem itself also requires CanMove.
                    if (CraneBehaviour.CurrentDropPoint != null && UIManager.Instance.ToggleTouch.isOn)
                    {
                        CraneBehaviour.DropItem();
                    }
                }

            }
        }
    }
}
