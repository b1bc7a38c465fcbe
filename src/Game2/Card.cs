/*
 * A card that joins a chain of steps by touching the trigger of the last placed card. CardStep
 * holds its position in the chain, and 100 means not placed. On overlap, GameManager.CheckStep
 * decides whether this card is the next step. The result sets CurrentState, which Update turns
 * into a material, registers the card in GameManager.Cards, and adds or subtracts points. The
 * "ResetChain" event returns the card to the unplaced state.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TMPro;

namespace Game2
{ 
	public class Card : MonoBehaviour 
	{
		#region Private Variables
		private Material _correctMat, _wrongMat, _defaultMat, _collidingMat;
		private Step collidedStep;
		private int _wrongCall, _correctCall;
		#endregion

		#region Public Variables
		public string CardName;
		public int CardStep;
		public TextMeshPro Title;

		public GameObject SelectedMesh;
		public BoxCollider Collider;
		public GameObject CardModel;
		public GameObject PlacedCard;

		public bool CardPlaced, StepFinished;

		public List<int> WrongCards = new List<int>();

		public Constants.CardType CardType;
		public CardState CurrentState;
		public enum CardState
		{
			Default,
			Colliding,
			Wrong,
			Correct
		}
		#endregion

		#region Main Methods
		void Start () 
		{
			// Materials is read by index: 0 default, 1 correct, 2 colliding, 3 wrong.
			_defaultMat = GameManager.Instance.Materials[0];
			_correctMat = GameManager.Instance.Materials[1];
			_collidingMat = GameManager.Instance.Materials[2];
			_wrongMat = GameManager.Instance.Materials[3];
				
			CurrentState = CardState.Default;

			// 100 marks a card outside the chain, and the trigger methods compare against it.
			CardStep = 100;
			CardName = global::TextManager.Instance.GetName(CardType);
			Title.text = CardName;
		
			GameEventManager.StartListening("ResetChain", ResetCard);
		}
		
		public void SetFirstCard()
		{
			// Only a production facility can start the chain, and only while no correct card
			// exists yet; it takes step 0.
			if(CardType.Equals(Constants.CardType.ProductionFacility) &&
			   !CardPlaced && GameManager.Instance.CorrectCount.Equals(0))
			{
				CardStep = 0;
				CurrentState = CardState.Correct;
				GameManager.Instance.SetTaskState(CardStep, "Correct");
				GameManager.Instance.Cards[CardStep] = this;
				SetCorrect();
				
				CardPlaced = true;
			}
		}
		
		// Update is called once per frame
		void Update () 
		{
			switch (CurrentState)
			{
			case CardState.Default:
				SelectedMesh.GetComponent<Renderer> ().material = _defaultMat;
				break;
			case CardState.Colliding:
				SelectedMesh.GetComponent<Renderer> ().material = _collidingMat;
				break;
			case CardState.Wrong:
				SelectedMesh.GetComponent<Renderer> ().material = _wrongMat;
				break;
			case CardState.Correct:
				SelectedMesh.GetComponent<Renderer> ().material = _correctMat;
				break;
			}
		}
		
		IEnumerator ResetObject()
		{
			yield return new WaitForSeconds(3);
			CurrentState = CardState.Default;
		}
		
		private void ResetCard()
		{
			// Clearing _correctCall lets the card score again after a reset.
			CardStep = 100;

			_correctCall = 0;
			StepFinished = false;
			CardPlaced = false;
			CurrentState = CardState.Default;
			WrongCards.Clear();
		}

		private void OnTriggerStay(Collider other)
		{
			if (other.transform.tag.Equals("Card"))
			{
				var card = other.transform.GetComponentInParent<Card>();
				var stepChain = card.CardStep;

				// Example: the touched card is at step 2 and this unplaced card holds 100, so step
				// 3 is checked. On success this card becomes step 3, and the touched card is
				// marked finished so that no second card can follow it.
				if (stepChain < CardStep && stepChain != 100 && !CardPlaced &&
					!card.StepFinished)
				{
					if (GameManager.Instance.CheckStep(stepChain + 1, CardName))
					{
						CurrentState = CardState.Correct;

						CardPlaced = true;
						card.StepFinished = true;

						CardStep = stepChain+1;
						GameManager.Instance.Cards[CardStep] = this;
						GameManager.Instance.SetTaskState(CardStep, "Correct");
						SetCorrect();
					}
					else
					{
						CurrentState = CardState.Wrong;
						GameManager.Instance.SetTaskState(stepChain + 1, "Wrong");
						AddWrongCard(stepChain);
					}
				}
				
				else if(!CardPlaced && !card.StepFinished)
				{
					CurrentState = CardState.Wrong;
				}
			}
		}

        private void OnTriggerExit(Collider other)
        {
            if (other.transform.tag.Equals("Card") && !CardPlaced)
            {
				CurrentState = CardState.Default;
                // For an unplaced card, CardStep is still 100 here.
                GameManager.Instance.SetTaskState(CardStep, "Default");
            }
        }

        private void AddWrongCard(int step)
		{
			// OnTriggerStay fires on every physics step while cards overlap. The Contains check
			// therefore charges the penalty once per predecessor step, and a card that has already
			// scored is never charged.
			if (_correctCall == 0 && !WrongCards.Contains(step))
			{
                WrongCards.Add(step);
				GameManager.Instance.SubtractPoints(GlobalControl.Instance.Game2.PointsWrong);
            }
		}

        public void SetCorrect()
		{
			// Points are awarded only once until ResetCard clears the counter.
			if (_correctCall == 0)
			{
			    _correctCall++;
                GameManager.Instance.AddPoints(GlobalControl.Instance.Game2.PointsCorrect);
            }
        }

		public void SelectCard()
		{
            SelectedMesh.SetActive(true);
        }

        public void DeselectCard()
		{
            SelectedMesh.SetActive(false);	
        }
        #endregion
    }
}
