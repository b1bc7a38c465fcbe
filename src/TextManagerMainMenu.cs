/*
 * Adds the main menu's subtitle and button labels to the language switching in TextManager, and
 * sets them for the current language on Awake.
 */
using TMPro;
using UnityEngine;

public class TextManagerMainMenu : TextManager
{
    [Header("MainMenu_TF")]
    public TextMeshProUGUI SubTitle;
    public TextMeshProUGUI NewGame_Button, EndGame_Button;

    private void Awake()
    {
        // The two checks are separate, so if the current language is neither of these, no text is
        // set here.
        if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.English))
        {
            ChooseEnglish();
        }

        if (GlobalControl.Instance.CurrentLanguageType.Equals(Constants.LanguageType.German))
        {
            ChooseGerman();
        }
    }

    public override void ChooseGerman()
    {
        // The base switch runs first, and MainMenuTexts then reads Language to fill the menu
        // labels.
        base.ChooseGerman();

        MainMenuTexts();
    }

    public override void ChooseEnglish()
    {
        base.ChooseEnglish();

        MainMenuTexts();
    }


    public void MainMenuTexts()
    {
        SubTitle.text = Language.SubTitle;
        NewGame_Button.text = Language.NewGame_Button;
        EndGame_Button.text = Language.EndGame_Button;
    }


}
