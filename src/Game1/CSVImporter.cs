/*
 * Loads a CSV text asset chosen by the global language setting and turns each data row into an
 * Item held in ItemList. Start picks the asset and then calls Load, which clears and refills the
 * list and sets the loaded flag, so other code can poll IsLoaded before reading rows. Rows can
 * then be read by position or looked up by logical title, with every column kept as a raw string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game1
{
    public class CSVImporter : AManager<CSVImporter>
    {
        public TextAsset EnglishTexts;
        public TextAsset GermanTexts;
        private string CSVText;
        private bool isLoaded = false;
        public List<Item> ItemList = new List<Item>();

        /// <summary>
        /// Only English and German assign CSVText; any other language leaves it holding whatever it
        /// held before.
        /// </summary>
        private void LoadLanguageAsset()
        { 
            if(GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.English))
            {
                CSVText = EnglishTexts.text;
            }

            if(GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.German))
            {
                CSVText = GermanTexts.text;
            }
        }

        void Start()
        {
            LoadLanguageAsset();
            Load(CSVText);
        }
        public List<Item> GetRowList()
        {
            return ItemList;
        }
        public bool IsLoaded()
        {
            return isLoaded;
        }
        /// <summary>
        /// Row 0 is skipped as the header, and columns 0 to 14 map by position onto the Item
        /// fields, so each data row needs at least 15 cells. Calling Load again replaces the list
        /// rather than appending to it.
        /// </summary>
        public void Load(string text)
        {
            ItemList.Clear();

            var table = CsvParser2.Parse(text);
            for (int i = 1; i < table.Length; i++)
            {
                var item = new Item();
                item.id = table[i][0];
                item.logictitle = table[i][1];
                item.startPort = table[i][2];
                item.targetPort = table[i][3];
                item.weight = table[i][4];
                item.distance = table[i][5];
                item.points0 = table[i][6];
                item.points1 = table[i][7];
                item.points2 = table[i][8];
                item.info_short = table[i][9];
                item.info_long = table[i][10];
                item.points0_solution = table[i][11];
                item.points1_solution = table[i][12];
                item.points2_solution = table[i][13];
                item.name = table[i][14];

                ItemList.Add(item);
            }

            isLoaded = true;
        }
        public int NumRows()
        {
            return ItemList.Count;
        }
        /// <summary>
        /// An index at or past the count, for example i = 5 with 5 rows, returns null instead of
        /// throwing.
        /// </summary>
        public Item GetAt(int i)
        {
            if (ItemList.Count <= i)
                return null;

            return ItemList[i];
        }
        /// <summary>
        /// The argument is used as a list position, not matched against the id field, and it has no
        /// bounds check, unlike GetAt.
        /// </summary>
        public Item Find_ID(int find)
        {
            return ItemList[find];
        }

        // 개별 행의 컨테이너 역할을 할 클래스
        public class Item
        {
            public string id;
            public string logictitle;
            public string startPort;
            public string targetPort;
            public string weight;
            public string distance;
            public string points0;
            public string points1;
            public string points2;
            public string info_short;
            public string info_long;
            public string points0_solution;
            public string points1_solution;
            public string points2_solution;
            public string name;
        }

        /// <summary>
        /// Returns the first item whose logictitle exactly equals find, or null when none matches.
        /// </summary>
        public Item Find_Title(string find)
        {
            return ItemList.Find(x => x.logictitle == find);
        }
    }
}
