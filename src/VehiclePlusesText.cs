/*
 * Shows the plus entries for the vehicle type in MyType, one line per entry, built by
 * TextManager.GetList from the active language's array. The list is filled at start and rebuilt
 * whenever LanguageUpdated fires.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class VehiclePlusesText : MonoBehaviour
{
    #region Private Fields

    private TextMeshProUGUI myText;

    #endregion Private Fields

    #region Public Fields

    public Constants.VehicleType MyType;

    #endregion Public Fields

    #region Private Methods

    private void Start()
    {
        myText = GetComponent<TextMeshProUGUI>();

        GameEventManager.StartListening("LanguageUpdated", LanguageUpdated);
        LanguageUpdated();
    }

    #endregion Private Methods

    #region Public Methods

    public void LanguageUpdated()
    {
        // Unlisted VehicleType values leave the text unchanged.
        switch (MyType)
        {
            case Constants.VehicleType.Rail:
                // Passing "plus" makes GetList append every entry; an empty array yields an empty
                // text.
                myText.text = TextManager.Instance.GetList(TextManager.Instance.Language.Rail_Pluses, "plus");
                break;

            case Constants.VehicleType.Road:
                myText.text = TextManager.Instance.GetList(TextManager.Instance.Language.Road_Pluses, "plus");
                break;

            case Constants.VehicleType.Waterway:
                myText.text = TextManager.Instance.GetList(TextManager.Instance.Language.Waterway_Pluses, "plus");
                break;
        }
    }

    #endregion Public Methods
}
