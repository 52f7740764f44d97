using UnityEngine;

/// <summary>
/// Game state shared between the menu and the gameplay scene.
/// </summary>
public static class Globals
{
    // Index into GameController.Players.
    public static int currentPlayer = 0;

    // The 1-based level the game plays. It is the mission the menu saves as "CurrentMission", so the
    // chosen, restarted and next level are one value with the one MissionCompleted unlocks from.
    public static int currentLevelNumber
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentMission", 1);
        }
        set
        {
            PlayerPrefs.SetInt("CurrentMission", value);
        }
    }
}
