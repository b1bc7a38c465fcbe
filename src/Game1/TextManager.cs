/*
 * Fills five scene labels with localized text. Awake selects the language set in GlobalControl
 * through the base TextManager's ChooseEnglish or ChooseGerman, then copies the matching Language
 * strings into the labels. If neither language matches, Language is used as the base class already
 * holds it.
 */
using System;
using UnityEngine;
using TMPro;

namespace Game1
{ 
	public class TextManager : global::TextManager
	{
		public TextMeshProUGUI ShowLastShipment;
		public TextMeshProUGUI MoveCrane;
		public TextMeshProUGUI RotateCrane;
		public TextMeshProUGUI Unload;
		public TextMeshProUGUI Lift;

		#region Init
		void Awake () 
		{
			if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.English))
				ChooseEnglish();

			if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.German))
				ChooseGerman();

			UpdateLocalText();
		}
		#endregion

		private void UpdateLocalText()
		{
			ShowLastShipment.text = Language.ShowLastShipment;
			MoveCrane.text = Language.MoveCrane;
			RotateCrane.text = Language.RotateCrane;
			Unload.text = Language.Unload;
			Lift.text = Language.Lift;
		}
	}
}
