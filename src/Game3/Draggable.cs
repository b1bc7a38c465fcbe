/*
 * A chat bubble that the player drags onto a drop zone. Init sets its text, type and hiding spot.
 * Show pops it in at a start position, and Hide shrinks it and glides it to HiddenPos. While
 * dragging it follows the pointer. On release it is either handed to ChatManager.AddDraggable and
 * locked with a green or red tint, or glides back to where Show placed it. CanDrop is written by
 * DropZone, and CanMove turns false once the bubble is placed, which makes every drag handler and
 * Hide do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game3
{
    public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum BubbleType
        {
            AufgabeKorrekt,
            AufgabeFalsch,
            EigenschaftKorrekt,
            EigenschaftFalsch,
            Response
        }
        public BubbleType CurrentType;
        public Vector3 FirstShowPos;
        public Vector3 HiddenPos;
        public TextMeshProUGUI Text;
        public Image Image;
        private bool CanMove = true;
        public string Content;
        public bool CanDrop;

        // Use this for initialization
        void Start()
        {
        }
        // Update is called once per frame
        void Update()
        {
            
        }

        public void Init(string content, BubbleType type, Vector3 hiddenPos)
        {
            Content = content;
            CurrentType = type;
            Text.text = Content;
            HiddenPos = hiddenPos;
        }

        public void Show(Vector3 firstShowPos)
        {
            // Cancels a running GoToPos, such as a Hide glide, so it cannot pull the bubble away
            // from firstShowPos.
            StopAllCoroutines();
            FirstShowPos = firstShowPos;
            transform.DOScale(new Vector3(1, 1, 1), 0.5f);
            GetComponent<RectTransform>().anchoredPosition3D = firstShowPos;
        }

        public void Hide()
        {
            if (CanMove)
            {
                transform.DOScale(new Vector3(0.1f, 0.1f, 0.11f), 2f);
                StartCoroutine(GoToPos(4f, HiddenPos));
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (CanMove)
            {
                transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
                // Stops any glide so it does not fight the pointer during the drag.
                StopAllCoroutines();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if(CanMove)
                transform.position = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (CanMove)
            {
                if (CanDrop)
                {
                    // Started on ChatManager's instance, so the coroutine belongs to that object
                    // and is not cancelled by this bubble's StopAllCoroutines.
                    ChatManager.Instance.StartCoroutine(ChatManager.Instance.AddDraggable(this.gameObject));
                    SetPlaced();
                }
                else
                {
                    StartCoroutine(GoToPos(2f, FirstShowPos));
                    transform.DOScale(new Vector3(1, 1, 1), 0.5f);

                }
            }
        }

        /// <summary>
        /// Each step lerps from the current position by elapsedTime/time, a fraction that grows
        /// toward 1, so later steps close more of the remaining gap; e.g. with time 2 and 0.5 s
        /// elapsed, a step covers a quarter of it.
        /// </summary>
        private IEnumerator GoToPos(float time, Vector3 targetPos)
        {
            var elapsedTime = 0f;
            while (elapsedTime < time)
            {
                GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(GetComponent<RectTransform>().anchoredPosition3D, targetPos, elapsedTime / time);
                elapsedTime += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
        }


        private void SetPlaced()
        {
            CanMove = false;
            GetComponent<BoxCollider2D>().enabled = false;
            // Response and both Falsch types fall to red.
            if (CurrentType.Equals(BubbleType.AufgabeKorrekt) || CurrentType.Equals(BubbleType.EigenschaftKorrekt))
            {
                Image.color = Color.green;
            }
            else
            {
                Image.color = Color.red;
            }

        }

    }


}
