/*
 * Shows the chosen game's points from GlobalControl, refreshed on each PointsUpdated event.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// RequireComponent ensures GetComponent in Start finds the text.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class PointsText : MonoBehaviour {

    TextMeshProUGUI text;

    [SerializeField]
    private Constants.GameType game;

    // Use this for initialization
    void Start () {
        text = GetComponent<TextMeshProUGUI>();
        GameEventManager.StartListening("PointsUpdated", OnPointsUpdated);

        // Called once so the label shows the current points before any event arrives.
        OnPointsUpdated();

    }

    void OnPointsUpdated()
    {
        switch (game)
        {
            case Constants.GameType.Game1:
                text.text = GlobalControl.Instance.Game1.Points.ToString();
                break;
            case Constants.GameType.Game2:
                text.text = GlobalControl.Instance.Game2.Points.ToString();
                break;
            case Constants.GameType.Game3:
                text.text = GlobalControl.Instance.Game3.Points.ToString();
                break;
            // Any other game type leaves the text unchanged.
            default:
                break;
        }
    }
   

}
