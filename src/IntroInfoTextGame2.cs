/*
 * Shows one of the three Game2 intro texts, picked by TextNum, in the active language. The text is
 * filled at start and refreshed on LanguageUpdated.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class IntroInfoTextGame2 : MonoBehaviour
{
    #region Private Fields

    private TextMeshProUGUI myText;

    #endregion Private Fields

    #region Public Fields

    /// <summary>
    /// Expected to be 1, 2 or 3. Any other number matches no case, and the text is left as it was.
    /// </summary>
    public int TextNum;

    #endregion Public Fields

    #region Private Methods

    private void Start()
    {
        myText = GetComponent<TextMeshProUGUI>();
        GameEventManager.StartListening("LanguageUpdated", LanguageUpdated);
        // This call fills the text for the current language without waiting for an event.
        LanguageUpdated();
    }

    #endregion Private Methods

    #region Public Methods

    public void LanguageUpdated()
    {
        switch (TextNum)
        {
            case 1:
                myText.text = TextManager.Instance.Language.Game2_IntroText_1;
                break;

            case 2:
                myText.text = TextManager.Instance.Language.Game2_IntroText_2;
                break;

            case 3:
                myText.text = TextManager.Instance.Language.Game2_IntroText_3;
                break;
        }
    }

    #endregion Public Methods
}
