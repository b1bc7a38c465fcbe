/*
 * Shows leaderboard entries in three text columns: rank, name and score. It also keeps a
 * current-points label up to date.
 */
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;

public class LeaderboardManager : AManager<LeaderboardManager>
{
    public TextMeshProUGUI NamesText, ScoreText, OrderText, CurrentScore;

    // Use this for initialization
    void Start ()
    {
		
	}

    private void Update()
    {
        // Rebuilt every frame from the localized label and GlobalControl's total, so it follows
        // both language and score changes.
        CurrentScore.text = TextManager.Instance.Language.CurrentPointsText + ": " + GlobalControl.Instance.TotalPoints;
    }

	public void UpdateLeaderboard (GetLeaderboardResult result)
	{
	    // Cleared first so that a second result replaces the old rows instead of adding to them.
	    NamesText.text = string.Empty;
        ScoreText.text = string.Empty;
	    OrderText.text = string.Empty;
	    for (int i = 0; i < result.Leaderboard.Count; i++)
	    {
	        // Ranks count from 1, and each column adds one line per entry so the rows line up.
	        OrderText.text += (i + 1) + ".\n";
            NamesText.text += result.Leaderboard[i].DisplayName + "\n";
            ScoreText.text += result.Leaderboard[i].StatValue + "\n";
	    }
	}
}
