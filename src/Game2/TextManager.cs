/*
 * The Game2 text manager: in Awake it selects English or German from GlobalControl's current
 * language, then writes the start and hints button labels from the chosen Language.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game2
{
    public class TextManager : global::TextManager
    {
        public TextMeshProUGUI StartGameButton;
        public TextMeshProUGUI HintsButton;

        private void Awake()
        {
            if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.English))
            {
                ChooseEnglish();
            }
            if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.German)) ChooseGerman();

            // Runs even when neither language matched, and then uses whatever Language the base
            // class holds.
            UpdateLocalText();
        }

        void UpdateLocalText()
        {
            StartGameButton.text = Language.StartGameButton;
            HintsButton.text = Language.HintsButton;
        }
    }
}
