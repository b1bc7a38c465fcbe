/*
 * Loads a language-specific CSV table into a list of row objects and offers lookups by position or
 * title. On Start, the current language from GlobalControl picks one of two text assets. Load
 * parses that text with CsvParser2, maps each data row's first ten columns into an Item and then
 * sets the loaded flag, so callers can poll IsLoaded before reading rows.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace Game3
{
    public class CSVImporter : AManager<CSVImporter>
    {
        public TextAsset EnglishTexts;
        public TextAsset GermanTexts;
        private string CSVText;

        public class Item
        {
            public string Beruf;
            public string Titel;
            public string AvatarIntro;
            public string AufgabenbereichKorrekt;
            public string AufgabenbereichFalsch;
            public string AvatarEigenschaftenFrage;
            public string EigenschaftenKorrekt;
            public string EigenschaftenFalsch;
            public string Result;
            public string Ausbildung;

        }

        public List<Item> ItemList = new List<Item>();

        private bool isLoaded;

        private void LoadLanguageAsset()
        {
            // The two checks are independent; for any other language CSVText keeps its previous
            // value.
            if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.English))
            {
                CSVText = EnglishTexts.text;
            }
            if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.German))
            {
                CSVText = GermanTexts.text;
            }

        }

        void Start()
        {
            LoadLanguageAsset();
            Load(CSVText);
        }

        /*
        *get row list
        */
        public List<Item> GetRowList()
        {
            return ItemList;
        }
        /*
        *is loaded
        */
        public bool IsLoaded()
        {
            return isLoaded;
        }


        /*
        *Load csv data from csv text string
        */
        public void Load(string text)
        {
            // Clearing first makes a repeated Load replace the rows instead of appending
            // duplicates.
            ItemList.Clear();

            string[][] grid = CsvParser2.Parse(text);

            // Starting at 1 skips the header row; columns are mapped by position, so every row
            // needs at least ten fields.
            for (int i = 1; i < grid.Length; i++)
            {
                Item itm = new Item();

                itm.Beruf = grid[i][0];
                itm.Titel = grid[i][1];
                itm.AvatarIntro = grid[i][2];
                itm.AufgabenbereichKorrekt = grid[i][3];
                itm.AufgabenbereichFalsch = grid[i][4];
                itm.AvatarEigenschaftenFrage = grid[i][5];
                itm.EigenschaftenKorrekt = grid[i][6];
                itm.EigenschaftenFalsch = grid[i][7];
                itm.Result = grid[i][8];
                itm.Ausbildung = grid[i][9];

                ItemList.Add(itm);
            }

            isLoaded = true;
        }

        /*
        * get number of rows
        */ 
        public int NumRows()
        {
            return ItemList.Count;
        }

        /*
       * get item by index
       */
        public Item GetAt(int i)
        {
            // Indexes at or past the count return null, e.g. with 5 rows GetAt(5) gives null.
            if (ItemList.Count <= i)
                return null;

            return ItemList[i];
        }

        /*
     *Find by ID;
     */
        public Item Find_ID(int find)
        {
            // Unlike GetAt this has no bounds check, so an out-of-range index makes the List
            // indexer throw.
            return ItemList[find];
        }

        /*
        * Find data via title
        */
        public Item Find_Title(string find)
        {
            // Returns the first row whose Titel matches exactly, or null if none does.
            return ItemList.Find(x => x.Titel == find);
        }
    }
}
