/*
 * On start, sets and stores the Steam achievement named by achievement, unless Steam is not
 * initialized.
 */
using UnityEngine;
using Steamworks;

public class Achievements : MonoBehaviour
{
    public string achievement;
    private void Start()
    {
        if (!SteamManager.Initialized)
        { return; }
        SteamUserStats.SetAchievement(achievement);
        SteamUserStats.StoreStats();
    }
}
