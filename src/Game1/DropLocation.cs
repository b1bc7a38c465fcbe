/*
 * Represents a vehicle that takes delivered items away and then comes back. The first item added
 * starts FixLocation, which after one second runs the trip for CurrentType. Ship and train first
 * spawn a copy of the item's representation at every drop slot after the first. Each vehicle then
 * tweens Parent away with DOTween, destroys its items and copies, and tweens back. Clearing the
 * lists at the end lets the next first item start a new trip.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game1
{

    public class DropLocation : MonoBehaviour
    {
        public Transform Parent;
        /// <summary>
        /// Slot 0 is where a delivered item goes; slots from index 1 on receive representation
        /// copies.
        /// </summary>
        public GameObject[] DropPositions;
        public GameObject RepresentationToSpawn;

        public enum LocationType
        {
            Train,
            Ship,
            Truck
        }

        public LocationType CurrentType;
        public List<GameObject> Items = new List<GameObject>();
        public List<GameObject> Representations = new List<GameObject>();

        private Vector3 startingPos;
        private Vector3 targetPos;

        private void Start()
        {
            startingPos = Parent.localPosition;
        }
        private void Update()
        {
            // Pressing H starts the same trip without an item being delivered.
            if (Input.GetKeyDown(KeyCode.H))
            {
                StartCoroutine(FixLocation());
            }
        }

        public void AddItem(GameObject item)
        {
            // Only the first item starts a trip; items added before DestroyItems clears the list
            // join it. RepresentationToSpawn is assigned after the coroutine starts, but
            // FixLocation's one-second wait means it is set before copies are spawned.
            if (Items.Count == 0) StartCoroutine(FixLocation());
            Items.Add(item);
            RepresentationToSpawn = item.GetComponent<ItemType>().Representation;
        }

        public Vector3 GetLocation()
        {
            return DropPositions[0].transform.localPosition;
        }

        public Quaternion GetRotation()
        {
            return DropPositions[0].transform.localRotation;
        }

        /// <summary>
        /// Only one branch can match, since CurrentType holds a single value.
        /// </summary>
        IEnumerator FixLocation()
        {
            yield return new WaitForSeconds(1);

            if(CurrentType.Equals(LocationType.Truck))
            {
                StartCoroutine(MoveTruck());
            }
            if (CurrentType.Equals(LocationType.Train))
            {
                StartCoroutine(MoveTrain());
            }
            if (CurrentType.Equals(LocationType.Ship))
            {
                StartCoroutine(MoveShip());
            }
        }

        /// <summary>
        /// Example with four DropPositions: three copies take 0.6 s, then a 1 s pause, then the 8 s
        /// outward tween plus a 1 s margin. Items are destroyed about 10.6 s after this starts. The
        /// start position is re-read so the return goes to where the trip began.
        /// </summary>
        IEnumerator MoveShip()
        {
            for (int i = 1; i < DropPositions.Length; i++)
            {
                GameObject newRepresentation = Instantiate(RepresentationToSpawn);
                newRepresentation.transform.parent = this.transform.parent;
                newRepresentation.transform.localPosition = DropPositions[i].transform.localPosition;
                newRepresentation.transform.localRotation = DropPositions[i].transform.localRotation;
                Representations.Add(newRepresentation);
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(1f);
            startingPos = Parent.localPosition;

            // Only x changes, to 2; y and z stay as they were.
            targetPos = new Vector3(2f, startingPos.y, startingPos.z);
            Parent.DOMove(targetPos, 8f);


            yield return new WaitForSeconds(9f);
            DestroyItems();

            targetPos = startingPos;
            Parent.DOMove(targetPos, 7f);

        }
        IEnumerator MoveTrain()
        {

            for (int i = 1; i < DropPositions.Length; i++)
            {
                GameObject newRepresentation = Instantiate(RepresentationToSpawn);
                newRepresentation.transform.parent = this.transform.parent;
                newRepresentation.transform.localPosition = DropPositions[i].transform.localPosition;
                newRepresentation.transform.localRotation = DropPositions[i].transform.localRotation;
                Representations.Add(newRepresentation);
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(1f);

            startingPos = Parent.localPosition;

            // The train moves 2 units back along z from its start.
            targetPos = new Vector3(startingPos.x, startingPos.y, startingPos.z - 2f);
            Parent.DOMove(targetPos, 8f);

            
            yield return new WaitForSeconds(9f);

            targetPos = startingPos;
            DestroyItems();
            Parent.DOMove(targetPos, 7f);
        }

        IEnumerator MoveTruck()
        {
            yield return new WaitForSeconds(1f);
            startingPos = Parent.localPosition;

            // The truck sets z to -1.5 outright instead of offsetting it, and spawns no copies.
            targetPos = new Vector3(startingPos.x, startingPos.y, -1.5f);
            Parent.DOMove(targetPos, 7f);

            yield return new WaitForSeconds(8f);
             DestroyItems();
            targetPos = startingPos;
            Parent.DOMove(targetPos, 7f);



        }

        void DestroyItems()
        {
            foreach (GameObject item in Items)
            {
                // Each item is passed this location when told to destroy itself.
                item.GetComponent<ItemType>().TriggerDestroy(this);
            }

            foreach (GameObject rep in Representations)
            {
                Destroy(rep);
            }

            // Emptying Items lets the next AddItem start a new trip.
            Representations.Clear();
            Items.Clear();
        }
    }

}
