/*
 * Shows the description of the game picked by GameType in the active language. The text is filled
 * at start and refreshed whenever LanguageUpdated fires.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class GameDescriptionText : MonoBehaviour
{
    #region Private Fields

    private TextMeshProUGUI myText;

    #endregion Private Fields

    #region Public Fields

    /// <summary>
    /// Set per instance in the scene to choose which game's description this text shows.
    /// </summary>
    public Constants.GameType GameType;

    #endregion Public Fields

    #region Private Methods

    private void Start()
    {
        myText = GetComponent<TextMeshProUGUI>();

        GameEventManager.StartListening("LanguageUpdated", LanguageUpdated);
        // This call right after subscribing makes the text match the language already active
        // before any event fires.
        LanguageUpdated();
    }

    #endregion Private Methods

    #region Public Methods

    public void LanguageUpdated()
    {
        // Only Game1, Game2 and Game3 have cases, so any other GameType value leaves the text
        // unchanged.
        switch (GameType)
        {
            case Constants.GameType.Game1:
                myText.text = TextManager.Instance.Language.Game1_Description;
                break;

            case Constants.GameType.Game2:
                myText.text = TextManager.Instance.Language.Game2_Description;
                break;

            case Constants.GameType.Game3:
                myText.text = TextManager.Instance.Language.Game3_Description;
                break;
        }
    }

    #endregion Public Methods
}
