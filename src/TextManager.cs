/*
 * Holds the English and German text sets and the one in use, which the text components read
 * through TextManager.Instance. The ChooseEnglish and ChooseGerman events switch the active set
 * and then raise LanguageUpdated, so each listening component rewrites its text. The class also
 * joins string arrays into newline-separated lists and maps card types to their names in the
 * active language.
 */
using UnityEngine.Events;

public abstract class TextManager : AManager<TextManager>
{
    #region Public Fields

    public Languages English;
    public Languages German;
    /// <summary>
    /// The set currently in use; ChooseGerman and ChooseEnglish point it at German or English.
    /// </summary>
    public Languages Language;

    #endregion Public Fields

    #region Private Methods

    private void Start()
    {
        GameEventManager.StartListening("ChooseEnglish", ChooseEnglish);
        GameEventManager.StartListening("ChooseGerman", ChooseGerman);
    }

    #endregion Private Methods

    #region Public Methods

    public virtual void ChooseGerman()
    {
        Language = German;

        // Raised only after Language is reassigned, so listeners that read Instance.Language get
        // the new set.
        GameEventManager.TriggerEvent("LanguageUpdated");
    }

    public virtual void ChooseEnglish()
    {
        Language = English;

        GameEventManager.TriggerEvent("LanguageUpdated");
    }

    /// <summary>
    /// Appends each entry plus a newline when type is "plus" or "minus"; for example, {"A","B"}
    /// gives "A\nB\n". Any other type, or an empty array, returns an empty string.
    /// </summary>
    public string GetList(string[] textCollection, string type)
    {
        string text = string.Empty;
        foreach (string n in textCollection)
        {
            if (type == "plus")
            {
                text = text + "" + n + "\n";
            }
            if (type == "minus")
            {
                text = text + "" + n + "\n";
            }
        }

        return text;
    }

    public string GetName(Constants.CardType type)
    {
        // Returned as is for any card type the switch below does not list.
        string name = "Error";

        switch (type)
        {
            case Constants.CardType.Customer:
                name = Language.Customer;
                break;

            case Constants.CardType.DistributionCenter:
                name = Language.DistributionCenter;
                break;

            case Constants.CardType.Handling:
                name = Language.Handling;
                break;

            case Constants.CardType.ProductionFacility:
                name = Language.ProductionFacility;
                break;

            case Constants.CardType.Port:
                name = Language.Port;
                break;

            case Constants.CardType.Store:
                name = Language.Store;
                break;

            case Constants.CardType.Train:
                name = Language.Train;
                break;

            case Constants.CardType.Truck:
                name = Language.Truck;
                break;

            case Constants.CardType.Vessel:
                name = Language.Vessel;
                break;
        }

        return name;
    }

    #endregion Public Methods
}
