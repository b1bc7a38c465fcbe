/*
 * Loads task rows from the CSV asset chosen by GlobalControl's language into ItemList at Start.
 * Each row has a difficulty, description, solution and list of steps, and rows are served by index
 * or by description.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Game2
{ 
	public class CSVImporter : AManager<CSVImporter> {

		public TextAsset EnglishTexts;
		public TextAsset GermanTexts;
		private string CSVText;
		public List<Item> ItemList = new List<Item>();
		private bool isLoaded = false;

		public class Item {
			public string Difficulty;
			public string Description;
			public string Solution;
			public List<string> Steps = new List<string>();
		}

		private void LoadLanguageAsset()
		{
			if (GlobalControl.Instance.CurrentLanguageType.Equals (Constants.LanguageType.English))
				CSVText = EnglishTexts.text;

			if (GlobalControl.Instance.CurrentLanguageType.Equals (Constants.LanguageType.German))
				CSVText = GermanTexts.text;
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
		/// Clears the list, so each call replaces earlier data. Row 0 is skipped as a header. Every
		/// later row needs at least 17 columns, 0 to 2 for the texts and 3 to 16 for 14 steps, or
		/// the indexing throws. Example: a header plus four rows yields four items.
		/// </summary>
		public void Load(string text)
		{
			ItemList.Clear();
			string[][] csvRows = CsvParser2.Parse(text);
			
			for (int i = 1; i < csvRows.Length; i++) 
			{
				Item item = new Item();
				
				item.Difficulty = csvRows[i][0];
				item.Description = csvRows[i][1];
				item.Solution = csvRows[i][2];

				for (int j = 3; j < 17; j++) 
				{
					item.Steps.Add(csvRows[i][j]);
				}
				
				ItemList.Add(item);
			}

			isLoaded = true;
		}

		public int NumRows()
		{
			return ItemList.Count;
		}
			
		/// <summary>
		/// Returns null for an index at or past the end of the list.
		/// </summary>
		public Item GetAt(int i) 
		{
			if(ItemList.Count <= i)
				return null;
			
			return ItemList[i];
		}
		
		public Item Find_ID(int find)
		{
			return ItemList[find];
		}
		
		public Item Find_Title (string find) 
		{
			// Matches on Description and returns null when no row matches.
			return ItemList.Find(x => x.Description == find);
		}
	}
}
