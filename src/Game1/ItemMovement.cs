/*
 * Moves a container through three states each frame: resting on the ground, hanging from the crane
 * hook, and sliding into a vehicle slot. CraneControl calls AnimatePickup to attach the item and
 * Drop to release it. Drop reads the crane's CurrentDropPoint to choose between delivering to a
 * DropLocation, returning to the item's starting anchor, or resting in place. Each state also sets
 * the collider and layer, so the crane's downward ray sees only items that are not being carried.
 */
using UnityEngine;

namespace Game1
{
    public class ItemMovement : MonoBehaviour
    {
        public BoxCollider collider;
        GameObject craneHead;
        public GameObject headHook;
        ItemType type;
        private float height;

        enum ItemState
        {
            PickupState,
            StaticState,
            DropState
        }

        ItemState currentState;
        Vector3 _moveTargetPos;
        /// <summary>
        /// Maximum step per frame in DropState; it is not scaled by frame time.
        /// </summary>
        float Speed = 0.1f;
        CraneControl CraneBehaviour;

        void Start()
        {
            currentState = ItemState.StaticState;
            collider = GetComponent<BoxCollider>();
            type = GetComponent<ItemType>();
            CraneBehaviour = FindObjectOfType<CraneControl>();
        }
        void Update()
        {
            switch (currentState)
            {
                case ItemState.DropState:
                    // Slides toward the slot with the collider off, staying on the Interactable
                    // layer.
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, _moveTargetPos, Speed);
                    collider.enabled = false;
                    gameObject.layer = LayerMask.NameToLayer("Interactable");
                    break;

                case ItemState.PickupState:
                    // Copies the hook's world position and local rotation every frame.
                    transform.localRotation = headHook.transform.localRotation;
                    transform.position = headHook.transform.position;
                    collider.enabled = true;
                    // The Default layer hides the item from the crane's head ray, so the ray
                    // reaches drop points below it.
                    gameObject.layer = LayerMask.NameToLayer("Default");

                    break;
                case ItemState.StaticState:
                    // y is forced to height every frame, so the item rests on one plane while x
                    // and z stay free.
                    transform.localPosition = new Vector3(transform.localPosition.x, height, transform.localPosition.z);
                    collider.enabled = true;
                    gameObject.layer = LayerMask.NameToLayer("Interactable");

                    break;
            }

        }

        public void AnimatePickup(GameObject crane, GameObject hook)
        {
            craneHead = crane;
            headHook = hook;
            // Parenting to the head makes the item travel with the crane.
            transform.parent = craneHead.transform;
            currentState = ItemState.PickupState;
        }

        public void Drop()
        {
            if (CraneBehaviour.CurrentDropPoint != null)
            {
                // Delivery happens only when ItemType accepts the vehicle's name.
                if (type.CheckIfCorrect(CraneBehaviour.CurrentDropPoint.transform.name))
                {
                    DropLocation collectDrop = CraneBehaviour.CurrentDropPoint.GetComponent<DropLocation>();
                    // Reparents the item next to the drop location, then takes slot 0's local
                    // position and rotation as its target.
                    transform.parent = collectDrop.transform.parent;
                    collectDrop.AddItem(gameObject);
                    _moveTargetPos = collectDrop.GetLocation();
                    transform.localRotation = collectDrop.GetRotation();
                    collider.enabled = false;
                    type.DropOff(CraneBehaviour.CurrentDropPoint.transform.name);                    
                    currentState = ItemState.DropState;
                }
                else
                {
                    // A wrong vehicle sends the item back to its starting anchor; DropOff is still
                    // told the vehicle's name.
                    transform.parent = GameObject.FindGameObjectWithTag("MainTarget").transform;
                    transform.localPosition = type.startingAnchor.transform.localPosition;
                    transform.localRotation = type.startingAnchor.transform.localRotation;                  
                    _moveTargetPos = new Vector3(transform.localPosition.x, height, transform.localPosition.z);
                    currentState = ItemState.StaticState;
                    type.DropOff(CraneBehaviour.CurrentDropPoint.transform.name);


                }

            }
            else
            {
                // With no drop point under the head, the item stays where it is under MainTarget,
                // and the static state pulls it to its resting height.
                transform.parent = GameObject.FindGameObjectWithTag("MainTarget").transform;
                _moveTargetPos = new Vector3(transform.localPosition.x, height, transform.localPosition.z);
                currentState = ItemState.StaticState;
            }
        }


    }
}
