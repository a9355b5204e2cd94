using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs so that it outlives a scene load. Both count from 1.
/// </summary>
public class Preferences
{
    public static Preferences Instance = new Preferences();

    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    public int UnlockLevel
    {
        get { return PlayerPrefs.GetInt("UnlockLevel", 1); }
        set { PlayerPrefs.SetInt("UnlockLevel", value); }
    }
}
