/*
 * Shows the name of the game picked by GameType in the active language. The text is filled at
 * start and rewritten whenever LanguageUpdated fires.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class GameTitleText : MonoBehaviour
{
    #region Private Fields

    private TextMeshProUGUI myText;

    #endregion Private Fields

    #region Public Fields

    /// <summary>
    /// Set per instance to choose which game's name this text shows.
    /// </summary>
    public Constants.GameType GameType;

    #endregion Public Fields

    #region Private Methods

    private void Start()
    {
        myText = GetComponent<TextMeshProUGUI>();

        GameEventManager.StartListening("LanguageUpdated", LanguageUpdated);
        // This call makes the text correct for the language already active when the component
        // starts.
        LanguageUpdated();
    }

    #endregion Private Methods

    #region Public Methods

    public void LanguageUpdated()
    {
        // A GameType other than the three listed matches no case and keeps the previous text.
        switch (GameType)
        {
            case Constants.GameType.Game1:
                myText.text = TextManager.Instance.Language.Game1_Name;
                break;

            case Constants.GameType.Game2:
                myText.text = TextManager.Instance.Language.Game2_Name;
                break;

            case Constants.GameType.Game3:
                myText.text = TextManager.Instance.Language.Game3_Name;
                break;
        }
    }

    #endregion Public Methods
}
