/*
 * Represents one transport item. InitItem fetches the item's data row from CSVImporter by index,
 * copies its texts into public fields and spawns a matching model as a child. Selecting the item
 * hands it to UIManager and shows a selection marker after a short delay. At a drop location,
 * CheckIfCorrect and DropOff compare the location's type against three comma-separated lists.
 * DropOff then scores 0, 1000 or 2000 points through UIManager and GameManager. InitItem must run
 * before these checks, because they read fields it fills, and TriggerDestroy removes the item one
 * second later.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Game1
{ 
	public class ItemType : MonoBehaviour 
	{
		public int Id;
		public string Title, StartPort, TargetPort, Weight, Distance, 
		              Points0, Points1, Points2, InfoShort, InfoLong, Result, Name;
		public GameObject Representation,Selection;
		public GameObject[] Models;
		public GameObject Container;

		public GameObject startingAnchor;

		private ItemMovement movement;
		private CSVImporter.Item itemData;
		private string[] splitString;

		// Use this for initialization
		void Start () 
		{
			// Set in code so that every instance carries the "Item" tag, whatever tag the prefab
			// has.
			gameObject.transform.tag = "Item";
			DeselectItem();
		}
        
        /// <summary>
        /// itemId is the row index passed to CSVImporter.GetAt. Until this runs, itemData and the
        /// Points strings are null, and CheckIfCorrect, DropOff and GivePoints depend on them.
        /// </summary>
        public void InitItem (int itemId, GameObject starting) 
		{
			itemData = CSVImporter.Instance.GetAt(itemId);
			startingAnchor = starting;
			Id = itemId;

            Title = itemData.logictitle;
			StartPort = itemData.startPort;
			TargetPort = itemData.targetPort;
			Weight = itemData.weight;
			Distance = itemData.distance;
			InfoShort = itemData.info_short;
            InfoLong = itemData.info_long;
			Points0 = itemData.points0;
			Points1 = itemData.points1;
			Points2 = itemData.points2;
			Name = itemData.name;

            CreateRepresentation();

			movement = GetComponent<ItemMovement>();
		}

        private void CreateRepresentation()
        {
            // Picks the first model whose object name equals Title after Unicode normalization, so
            // names written in different composed forms still match. The break stops later models
            // with the same name from replacing it.
            for (int i = 0; i < Models.Length; i++)
            {
                var objectString = Models[i].transform.name.Normalize();
                var itemString = Title.Normalize();
               
                if (objectString == itemString)
                {
                    Representation = Instantiate(Models[i]);
                    break;
                }
            }

            if (Representation == null)
                Representation = Instantiate(Container);

            // Parenting first and then resetting the local scale and position places the model at
            // the item's origin, at the item's own scale.
            Representation.transform.parent = gameObject.transform;
            Representation.transform.localScale = new Vector3(1, 1, 1);
            Representation.transform.localPosition = new Vector3(0, 0, 0);
        }

        // Update is called once per frame
        void Update () 
		{
        }

        /// <summary>
        /// Returns true when type appears in Points1 or Points2. Each list is split on commas and
        /// compared exactly, so spaces count: Points1 "A, B" splits into "A" and " B", and type "B"
        /// is not found. A match in Points0 alone, or no match at all, gives false.
        /// </summary>
        public bool CheckIfCorrect(string type)
        {
            splitString = Points0.Split(',');
            bool isCorrect = false;

            for (int i = 0; i < splitString.Length; i++)
            {
                if (splitString[i].Equals(type))
                {
                    isCorrect = false;
                }
            }

            splitString = Points1.Split(',');
            for (int i = 0; i < splitString.Length; i++)
            {
                if (splitString[i].Equals(type))
                {
                    isCorrect = true;
                }
            }

            splitString = Points2.Split(',');
            for (int i = 0; i < splitString.Length; i++)
            {
                if (splitString[i].Equals(type))
                {
                    isCorrect = true;
                }
            }

            return isCorrect;
        }

        /// <summary>
        /// Looks type up in Points0, Points1 and Points2 in turn. For the list it is found in,
        /// calls GivePoints with 0, 1000 or 2000 and passes that list's entries so the result text
        /// can name them.
        /// </summary>
        public void DropOff(string type)
        {
            splitString = Points0.Split(',');
            for (int i = 0; i < splitString.Length; i++)
            {
                if (splitString[i].Equals(type))
                {
                    GivePoints(0,splitString);
                    break;
                }
            }

            splitString = Points1.Split(',');
            for (int i = 0; i < splitString.Length; i++)
            {
                if (splitString[i].Equals(type))
                {
                    GivePoints(1000,splitString);
                    break;
                }
            }

            splitString = Points2.Split(',');
            for (int i = 0; i < splitString.Length; i++)
            {
                if (splitString[i].Equals(type))
                {
                    GivePoints(2000,splitString);
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the matching solution text in Result, shows the result panel and reports the
        /// points to GameManager. Only 0, 1000 and 2000 match a case; any other value changes
        /// nothing.
        /// </summary>
        private void GivePoints(int points, string[] split)
        {
            var solution = string.Empty;

            // Only one or two entries are worded: "A" stays "A" and "A,B" becomes "A oder B". With
            // three or more entries, solution stays empty.
            if (split.Length == 1)
                solution = split[0] + "";

            if (split.Length == 2)
                solution = split[0] + " oder " + split[1];

            switch (points)
            {
                case 0:
				    Result = itemData.points0_solution;
                    UIManager.Instance.ShowResultText(this, points, solution, global::TextManager.Instance.Language.Points0_Text);
                    GameManager.Instance.CollectContainerData(0);
                    break;
                case 1000:
				    Result = itemData.points1_solution;
                    UIManager.Instance.ShowResultText(this, points, solution, global::TextManager.Instance.Language.Points1_Text);
                    GameManager.Instance.CollectContainerData(1000);
                    break;
                case 2000:
				    Result = itemData.points2_solution;
                    UIManager.Instance.ShowResultText(this, points, solution, global::TextManager.Instance.Language.Points2_Text);
                    GameManager.Instance.CollectContainerData(2000); 
                    break; 
            }   
        }

        /// <summary>
        /// Restarting the coroutine by name cancels a pending show from an earlier click, so a
        /// quick reselection still waits the full 0.2 seconds.
        /// </summary>
        public void SelectItem()
		{
            UIManager.Instance.ShowItemText(this);
            ItemManager.Instance.DeselectAll();
			StopCoroutine("ShowSelection");
			StartCoroutine("ShowSelection");
		} 

		private IEnumerator ShowSelection()
		{
			yield return new WaitForSeconds(0.2f);
			Selection.SetActive(true);
		}

		public void DeselectItem()
		{
			Selection.SetActive(false);
		}

		/// <summary>
		/// Waits one second, then removes the item from both ItemManager's list and the location's
		/// list before destroying it. This way neither list holds the destroyed object.
		/// </summary>
		public void TriggerDestroy(DropLocation location)
		{
			StartCoroutine(DestroyItem(location));
		}

		private IEnumerator DestroyItem(DropLocation location)
		{
			yield return new WaitForSeconds(1);
			ItemManager.Instance.Items.Remove(gameObject);
			location.Items.Remove(gameObject);
			Destroy(gameObject);
		}
	}
}
