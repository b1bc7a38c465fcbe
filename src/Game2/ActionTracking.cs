/*
 * Reads pointer input each frame. While the pointer is not over a UI element, it sends a ray from
 * the mouse or first touch to one of three handlers for press, hold and release. Separately from
 * input, it casts a ray from the screen center against cardlayer. Once the game has started, a
 * production-facility card under that ray becomes the first card of the chain through
 * Card.SetFirstCard.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game2
{ 
	public class ActionTracking : AManager<ActionTracking>
	{
		#region Private Variables
		RaycastHit hit;
		RaycastHit hitMouse;
		RaycastHit cameraHit;
		Ray cameraRay;
		#endregion

		#region Public Variables
		public LayerMask cardlayer;

        public GameObject SelectedCard;

        #endregion

        #region Main Methods

        // Use this for initialization
        void Start () 
		{
			
		}
		
		// Update is called once per frame
		void Update () 
		{
			if (!EventSystem.current.IsPointerOverGameObject(0))
			{
				if (Input.GetMouseButtonDown(0)) // Drücken der Maustaste
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); // Mausposition in die Ray Variable
					DoRayCast_SingleEvent(ray);
				}
				
				if (Input.GetMouseButton(0)) // Halten der Maustaste
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); // Mausposition in die Ray Variable
					DoRayCast_ContinuousEvent(ray);
				}
				
				if (Input.GetMouseButtonUp(0)) // Loslassen der Maustaste
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); // Mausposition in die Ray Variable
					DoRayCast_EndEvent(ray);
				}
				
				// Only touch index 0 is examined. These checks run in addition to the mouse checks
				// above.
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

			// Runs every frame, outside the UI check. Repeated hits on the same card change
			// nothing after the first, because SetFirstCard acts only while the card is unplaced
			// and no correct card exists.
			cameraRay = Camera.main.ScreenPointToRay(new Vector3((Screen.width/2), Screen.height/2, 0));
			if (Physics.Raycast(cameraRay, out cameraHit, float.PositiveInfinity, cardlayer))
			{
				if (cameraHit.transform.tag.Equals("Card"))
				{
                    if (cameraHit.transform.GetComponent<Card>().CardType.Equals(Constants.CardType.ProductionFacility) &&
						GameManager.Instance.HasStarted)
						cameraHit.transform.GetComponent<Card>().SetFirstCard();
				}
			}
		}

		void DoRayCast_EndEvent(Ray ray)
		{
		}

		void DoRayCast_ContinuousEvent(Ray ray)
		{
			// The hit is kept in the shared hit field, and nothing else is done with it here.
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
			{
			}
		}

		void DoRayCast_SingleEvent(Ray ray)
		{
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
			{
                if (hit.transform.tag.Equals("Card"))
				{
				}
                
				if (hit.transform.tag.Equals("PlacedCard"))
				{
				}
			}
		}
		#endregion
	}
}
