using UnityEngine;

public static class Utilities
{
    /// <summary>
    /// Shows seconds as minutes:seconds, e.g. 125 gives "02:05"; no time left shows "00:00".
    /// </summary>
    public static string DisplayTime(float seconds)
    {
        if (seconds < 0) seconds = 0;
        int minutes = Mathf.FloorToInt(seconds / 60);
        int rest = Mathf.FloorToInt(seconds - minutes * 60);

        return string.Format("{0:00}:{1:00}", minutes, rest);
    }

    /// <summary>
    /// A whole number from min up to max, max excluded, so that it can index a list of max entries.
    /// </summary>
    public static int RandomInt(int min, int max)
    {
        return Random.Range(min, max);
    }
}
