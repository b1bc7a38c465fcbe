/*
 * The area that bubbles are dropped on: its 2D trigger and a pointer-enter handler set
 * Draggable.CanDrop, which Draggable.OnEndDrag reads on release. Enable and Disable switch the
 * collider and tint so the zone accepts drops or not.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game3
{
    public class DropZone : AManager<DropZone>
    {
        public Image Image;
        public Draggable.BubbleType CurrentType;
        public BoxCollider2D Collider;
        void Start()
        {

            Image = GetComponent<Image>();
            Collider = GetComponent<BoxCollider2D>();
            CurrentType = Draggable.BubbleType.AufgabeKorrekt;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {

            if (eventData.pointerDrag == null) return; // Kein draggable-Element vorhanden


            Draggable d = eventData.pointerDrag.GetComponent<Draggable>();

            if (d != null)
            {
                // Only sets the flag; OnTriggerExit2D is what clears it.
                d.CanDrop = true;

            }
        }

        public void Enable()
        {
            Collider.enabled = true;
            Image.color = Color.grey;
            // Alpha 0 makes the active zone invisible while the collider takes drops.
            Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, 0.0f);

        }

        public void Disable()
        {
            // With the collider off no trigger events run, so bubbles cannot gain CanDrop from the
            // trigger.
            Collider.enabled = false;
            Image.color = Color.grey;
            Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, 0.2f);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<Draggable>() != null)
            {
                other.GetComponent<Draggable>().CanDrop = true;
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.GetComponent<Draggable>() != null)
            {
                other.GetComponent<Draggable>().CanDrop = false;
            }
        }

        /// <summary>
        /// Waits t seconds, then leaves a faint white tint with alpha 0.2.
        /// </summary>
        public IEnumerator Animate(float t)
        {
            yield return new WaitForSeconds(t);
            Image.color = Color.white;
            Image.color = new Color(Image.color.a, Image.color.g, Image.color.b, 0.2f);
        }
    }
}
