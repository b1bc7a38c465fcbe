/*
 * Shows the chosen game's remaining time, limit minus time played in GlobalControl, rewritten
 * every frame without events.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TimeText : MonoBehaviour
{
    TextMeshProUGUI text;

    [SerializeField]
    private Constants.GameType game;
    // Use this for initialization
    void Start()
    {
        // Read once; RequireComponent guarantees it exists.
        text = GetComponent<TextMeshProUGUI>();
    }


    void Update()
    {
        switch (game)
        {
            case Constants.GameType.Game1:
                // Example: a limit of 600 with 450 played passes 150 seconds to
                // Utilities.DisplayTime.
                text.text = Utilities.DisplayTime(GlobalControl.Instance.Game1.TimeLimit - GlobalControl.Instance.Game1.TimePlayed);
                break;
            case Constants.GameType.Game2:
                text.text = Utilities.DisplayTime(GlobalControl.Instance.Game2.TimeLimit - GlobalControl.Instance.Game2.TimePlayed);
                break;
            case Constants.GameType.Game3:
                text.text = Utilities.DisplayTime(GlobalControl.Instance.Game3.TimeLimit - GlobalControl.Instance.Game3.TimePlayed);
                break;
            // Any other game type leaves the text unchanged.
            default:
                break;
        }
    }
}
