/*
 * Puts the active language's Pluses label on the attached text at start, and again each time
 * LanguageUpdated fires.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class PlusesText : MonoBehaviour
{
    private TextMeshProUGUI myText;

    private void Start()
    {
        myText = GetComponent<TextMeshProUGUI>();
        GameEventManager.StartListening("LanguageUpdated", LanguageUpdated);
        LanguageUpdated();
    }

    public void LanguageUpdated()
    {
        myText.text = TextManager.Instance.Language.Pluses;
    }
}
