/*
 * Spawns one container for each placement still missing at startup. LoadContainers clamps the
 * limit to the number of positions and calls AddItem once per remaining item. Each AddItem claims
 * the first active position among the first itemsLeft, deactivating it so the next call moves on.
 * It also gives the item a random CSV row not used yet.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game1
{
    public class ItemManager : AManager<ItemManager>
    {
        public GameObject ItemPrefab;
        int _currentItem = 0;

        public List<GameObject> Items = new List<GameObject>();
        public List<GameObject> ItemPositions = new List<GameObject>();
        List<int> itemIds = new List<int>();

        void Start()
        {
            LoadContainers();
        }

        void LoadContainers()
        {
            if (GlobalControl.Instance.Game1.ContainerLimit > ItemPositions.Count)
            {
                // Clamping keeps every item able to find a position.
                GlobalControl.Instance.Game1.ContainerLimit = ItemPositions.Count;
                Debug.LogError("More containers than available positions, amount automatically reset. Please check the container limit in Global Control!");
            }

            // Example: limit 5 with 2 placed gives 3 items, which claim positions 0, 1 and 2.
            int itemsLeft = GlobalControl.Instance.Game1.ContainerLimit - GlobalControl.Instance.Game1.ContainersPlaced;
          
            if (itemsLeft > 0 && itemsLeft <= ItemPositions.Count)
            {
                print("Items left " + itemsLeft + "positions " + ItemPositions.Count);
                for (int i = 0; i < itemsLeft; i++)
                {
                    AddItem(itemsLeft);
                }

            }
            else if(itemsLeft <= 0)
            {
                Debug.Log("You have already finished");
            }
            else
            {
                Debug.Log("Not enough positions for containers, please adjust the number in the Global Control.");
            }
        }

        public void AddItem(int itemsLeft)
        {
            GameObject item = Instantiate(ItemPrefab);
            item.transform.parent = GameObject.FindGameObjectWithTag("MainTarget").transform;
            Items.Add(item);

            for (int i = 0; i < itemsLeft; i++)
            {     
                // An inactive position is already taken; only the first itemsLeft positions are
                // checked, and if none is active the item keeps its default placement.
                if(ItemPositions[i].activeInHierarchy)
                {
                    _currentItem = Utilities.RandomInt(0, CSVImporter.Instance.ItemList.Count);
                    // Redraws while the id is already used. Once every id has been used, the loop
                    // stops and duplicates are allowed.
                    while(itemIds.Contains(_currentItem) && itemIds.Count < CSVImporter.Instance.ItemList.Count)
                    {
                        _currentItem = Utilities.RandomInt(0, CSVImporter.Instance.ItemList.Count);
                    }

                    itemIds.Add(_currentItem);
                    // Deactivating the position claims it for this item.
                    ItemPositions[i].SetActive(false);            
                    item.transform.localScale = ItemPositions[i].transform.localScale;
                    item.transform.localPosition = ItemPositions[i].transform.localPosition;
                    item.GetComponent<ItemType>().InitItem(_currentItem, ItemPositions[i]);
                    // Stops after one position, so each item takes exactly one.
                    break;
                }
            }
        }

        public void DeselectAll()
        {
            foreach (GameObject item in Items)
            {
                item.GetComponent<ItemType>().DeselectItem();
            }
        }


    }

}
