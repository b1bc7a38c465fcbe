/*
 * Localises Game3's two extra labels at Awake from the language chosen in GlobalControl.
 */
using TMPro;
using UnityEngine;

namespace Game3
{
    public class TextManager : global::TextManager
    {
        public TextMeshProUGUI BackToJobMenu;
        public TextMeshProUGUI TheWayToThisProfession;
        private void Awake()
        {
            if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.English))
            {
                ChooseEnglish();
            }

            if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.German))
            {
                ChooseGerman();
            }
            // If the language is neither English nor German, no Choose call runs and the labels
            // use whatever Language already holds.
            UpdateLocalText();
        }


        private void UpdateLocalText()
        {

            BackToJobMenu.text = Language.BackToJobMenu;
            TheWayToThisProfession.text = Language.TheWayToThisProfession;
        }
    }
}
