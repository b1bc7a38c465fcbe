/*
 * Shows the description of the vehicle type in MyType (rail, road or waterway) in the active
 * language. The text is filled at start and refreshed whenever LanguageUpdated fires.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class VehicleDescriptionText : MonoBehaviour
{
    #region Private Fields

    private TextMeshProUGUI myText;

    #endregion Private Fields

    #region Public Fields

    /// <summary>
    /// Set per instance to choose which vehicle type's description appears.
    /// </summary>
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
        // A VehicleType value other than Rail, Road or Waterway matches no case and leaves the
        // text unchanged.
        switch (MyType)
        {
            case Constants.VehicleType.Rail:
                myText.text = TextManager.Instance.Language.Rail_Description;
                break;

            case Constants.VehicleType.Road:
                myText.text = TextManager.Instance.Language.Road_Description;
                break;

            case Constants.VehicleType.Waterway:
                myText.text = TextManager.Instance.Language.Waterway_Description;
                break;
        }
    }

    #endregion Public Methods
}
