// A plain stand-in for the Steam client, a host that can't be had here. It records and prints the
// achievements stored, and takes the game's language from the setting STEAM_LANGUAGE.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamManager
    {
        public static bool Initialized = true;
    }

    public static class SteamUserStats
    {
        static List<string> set = new List<string>();

        public static void SetAchievement(string name) => set.Add(name);

        public static void StoreStats()
        {
            foreach (string name in set)
                Console.WriteLine("Steam: achievement " + name + " stored");
            set.Clear();
        }
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() => Environment.GetEnvironmentVariable("STEAM_LANGUAGE") ?? "english";
    }
}
