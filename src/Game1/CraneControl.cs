/*
 * Drives the crane from two input modes and runs its timed pick-up and drop sequence. While the
 * game runs, FixedUpdate either glides toward a tapped target (touch mode) or applies joystick
 * axes. Update casts a ray down from the head to choose the item or drop point below, and tints
 * PickupMarker green when it finds one. TryLift and DropItem start coroutines that toggle HasItem
 * and CanMove and hand the item to ItemMovement. HasItem decides what the head ray may select:
 * items while empty, drop points while carrying.
 */
using CnControls;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game1
{
    public class CraneControl : MonoBehaviour
    {
        /// <summary>
        /// Divides the raw joystick axes; with the default 1000, a full deflection of 1 moves the
        /// crane 0.001 local units per fixed step.
        /// </summary>
        public float SpeedFactor = 1000f;
        public float RotationSpeed = 1f;
        /// <summary>
        /// Distance moved per fixed step in touch mode, passed to MoveTowards as its maximum step.
        /// </summary>
        public float Speed = 0.001f;

        private Vector3 _joystickMovement;
        /// <summary>
        /// Only y is used; it adds the rotation axis every fixed step, so the yaw keeps growing
        /// while the stick is held.
        /// </summary>
        private Vector3 _joystickRotation;    
        /// <summary>
        /// Target for touch movement. Joystick mode keeps it equal to the current position, so
        /// switching to touch does not pull the crane back to an old tap.
        /// </summary>
        private Vector3 _moveTargetPos;
        /// <summary>
        /// World position at the previous joystick step, used to derive the wheels' heading.
        /// </summary>
        private Vector3 prevPos;
        private Quaternion addedRotation;

        public float Height;
        private float _touchRotation;

        public GameObject CurrentItem;
        public GameObject CurrentDropPoint;
        public GameObject PickupMarker;
        public GameObject MainBody;
        public GameObject HeadHook;
        public GameObject CraneHead;
        public GameObject HeadTop;
        public GameObject HeadBottom;
        public GameObject ClickViz;
        public GameObject CraneWheels;

        public Animator WheelAnimator;
        public Animator CraneAnimator;

        public Material RedTransparent;
        public Material GreenTransparent;

        public LineRenderer HeadLine;
        RaycastHit hit;

        public bool HasItem;
        public bool OnDropPoint;
        public bool TouchControl;

        public bool CanMove;

        void Start()
        {
            _joystickMovement = transform.localPosition;
            _joystickRotation = transform.localRotation.eulerAngles;
            PickupMarker.GetComponent<Renderer>().material = RedTransparent;
            _moveTargetPos = transform.localPosition;
            // Saved so FixedUpdate can restore this height if the crane ends up below zero.
            Height = transform.localPosition.y;
            CanMove = true;
        }

        void FixedUpdate()
        {
            if(GameManager.Instance.HasStarted)
            {
                _joystickMovement = new Vector3(CnInputManager.GetAxis("Horizontal"), 0, CnInputManager.GetAxis("Vertical")) ;
                _joystickRotation += new Vector3(0, CnInputManager.GetAxis("Rotation"), 0);
                TouchControl = UIManager.Instance.ToggleTouch.isOn;

                // When touch mode is on but CanMove is false (during a lift or drop), the joystick
                // branch below runs instead.
                if (TouchControl && CanMove)
                {
                    ClickViz.SetActive(true);
                    // The 0.01 threshold lets the crane settle once it reaches the target.
                    if (Vector3.Distance(transform.localPosition, _moveTargetPos) > 0.01f)
                    {
                        transform.localPosition = Vector3.MoveTowards(transform.localPosition, _moveTargetPos, Speed);
                    }

                }
                else
                {
                    transform.localPosition += new Vector3(_joystickMovement.x / SpeedFactor, 0, _joystickMovement.z / SpeedFactor);
                    // Keeps the touch target in step with joystick movement.
                    _moveTargetPos = transform.localPosition;
                    // Yaw combines tap rotation and joystick rotation so that neither overwrites
                    // the other; x and z tilt are kept.
                    MainBody.transform.localRotation = Quaternion.Euler(MainBody.transform.localRotation.eulerAngles.x, _touchRotation + _joystickRotation.y, MainBody.transform.localRotation.eulerAngles.z);
                    ClickViz.SetActive(false);

                    // prevPos is refreshed only in this branch, so the first joystick step after
                    // touch mode also counts the distance covered by touch.
                    Vector3 moveDirection = transform.position - prevPos;
                    prevPos = transform.position;

                    if (moveDirection != Vector3.zero)
                    {
                        WheelAnimator.SetBool("Movement", true);

                        addedRotation = Quaternion.LookRotation(moveDirection);
                        Quaternion target = Quaternion.Euler(CraneWheels.transform.localRotation.eulerAngles.x, addedRotation.eulerAngles.y, CraneWheels.transform.localRotation.eulerAngles.z);
                        // Lerping by deltaTime * RotationSpeed turns the wheels a fraction of the
                        // remaining angle each step, e.g. 0.02 * 1 = 2% per step.
                        CraneWheels.transform.localRotation = Quaternion.Lerp(CraneWheels.transform.localRotation, target, Time.deltaTime * RotationSpeed);

                    }
                    else
                    {
                        WheelAnimator.SetBool("Movement", false);
                    }
                }

                if (transform.localPosition.y < 0)
                {           
                    transform.localPosition = new Vector3(transform.localPosition.x, Height, transform.localPosition.z);
                }

            }
        }

        private void Update()
        {
            Ray rayHead = new Ray(HeadTop.transform.position, Vector3.down);
            Debug.DrawRay(HeadTop.transform.position, Vector3.down, Color.red);

            // Only the Interactable layer is tested. ItemMovement puts a carried item on Default,
            // so the ray passes it and finds what lies below.
            if (Physics.Raycast(rayHead, out hit, Mathf.Infinity, LayerMask.GetMask("Interactable")))
            {
                if (hit.transform.CompareTag("Item") && !HasItem)
                {
                    CurrentItem = hit.transform.gameObject;
                    ShowHeadViz();
                }

                if (hit.transform.CompareTag("DropPoint") && HasItem)
                {
                  
                    CurrentDropPoint = hit.transform.gameObject;
                    ShowHeadViz();
                }

            }
            else
            {
                // Clears the selection only while nothing is held, so a carried item keeps its
                // reference until ExecuteDrop clears it.
                if (hit.transform == null && !HasItem)
                {
                    CurrentItem = null;
                }
                HideHeadViz();
                CurrentDropPoint = null;
            }

   
            // Stretches the cable line between the head's top and bottom every frame.
            HeadLine.SetPosition(0, HeadTop.transform.position);
            HeadLine.SetPosition(1, HeadBottom.transform.position);

        }


        public void RotateOnTouch()
        {
            // Each call adds RotationSpeed degrees. FingerTracking calls it every frame a finger
            // rests on the crane, so with 1 the crane turns one degree per frame.
            _touchRotation += RotationSpeed;
            MainBody.transform.localRotation = Quaternion.Euler(MainBody.transform.localRotation.eulerAngles.x, _joystickRotation.y + _touchRotation, MainBody.transform.localRotation.eulerAngles.z);
        }

        public void TryLift()
        {
            if (CurrentItem != null && !HasItem)
            {
                StartCoroutine(ExecuteLift());
            }
        }

        /// <summary>
        /// Sets HasItem at once, so Update stops retargeting items and a repeated TryLift is
        /// refused. After 0.7 s the item is attached to the head; after another 0.7 s the drop
        /// control is enabled and movement resumes.
        /// </summary>
        IEnumerator ExecuteLift()
        {
            HasItem = true;
            CanMove = false;
            CraneAnimator.Play("HeadPickup");
            CurrentItem.GetComponent<ItemType>().SelectItem();
            PickupMarker.GetComponent<Renderer>().material = RedTransparent;
            UIManager.Instance.DisableLift();
            yield return new WaitForSeconds(0.7f);          
            CurrentItem.GetComponent<ItemMovement>().AnimatePickup(CraneHead, HeadHook);
            yield return new WaitForSeconds(0.7f);
            UIManager.Instance.EnableDrop();
            CanMove = true;
        }

        public void DropItem()
        {
            StartCoroutine(ExecuteDrop());
        }

        /// <summary>
        /// The CanMove check rejects a drop while a lift or an earlier drop is still running.
        /// ItemMovement.Drop, called after 0.7 s, reads CurrentDropPoint, so the result depends on
        /// what the head ray sees at that moment. HasItem and CurrentItem are cleared only after
        /// that call.
        /// </summary>
        IEnumerator ExecuteDrop()
        {
            if (CurrentItem != null && CanMove)
            {
                CraneAnimator.Play("HeadPickup");
                UIManager.Instance.DisableDrop();
                HideHeadViz();
                UIManager.Instance.CloseItemText();
                CanMove = false;
                yield return new WaitForSeconds(0.7f);
                CurrentItem.GetComponent<ItemMovement>().Drop();
                HasItem = false;
                CurrentItem = null;
                yield return new WaitForSeconds(0.7f);
                UIManager.Instance.EnableLift();
                CanMove = true;
            }
            
        }

        public void AddMovementLocation(Vector3 pos)
        {
            // y keeps the crane's current local height, so a tap sets only the horizontal target;
            // the click marker is moved to the same spot.
            _moveTargetPos = new Vector3(pos.x, transform.localPosition.y, pos.z);
            ClickViz.transform.position = new Vector3(pos.x, transform.localPosition.y, pos.z);
        }

        public void ToggleTouch(bool type)
        {
            // While the game runs, FixedUpdate overwrites TouchControl from the UI toggle every
            // step.
            TouchControl = type;
        }

        private void ShowHeadViz()
        {
            // Green marks a valid target under the head; red is restored by HideHeadViz.
            PickupMarker.GetComponent<Renderer>().material = GreenTransparent;

        }
        private void HideHeadViz()
        {
            PickupMarker.GetComponent<Renderer>().material = RedTransparent;
        }
    }
}
