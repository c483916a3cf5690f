/*
 * STAND-IN for Steamworks.NET (the Steam client cannot be had here). Only the members the game's
 * SteamManager calls. Init always succeeds, the persona name is the OS user name, achievements set
 * are kept in memory and StoreStats writes them, one name a line, to steam_achievements.txt in the
 * working directory. Callbacks are created and never dispatched: nothing pumps them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultNone = 0,
        k_EResultOK = 1,
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public struct UserStatsReceived_t
    {
        public EResult m_eResult;
    }

    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        protected DispatchDelegate func;

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T> { func = func };
        }
    }

    public static class SteamAPI
    {
        public static bool Init()
        {
            return true;
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return Environment.UserName;
        }
    }

    public static class SteamUserStats
    {
        public const string File = "steam_achievements.txt";
        static readonly SortedSet<string> achievements = new SortedSet<string>();

        public static bool RequestCurrentStats()
        {
            lock (achievements)
            {
                if (System.IO.File.Exists(File))
                    achievements.UnionWith(System.IO.File.ReadAllLines(File));
            }
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            lock (achievements)
                achievements.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            lock (achievements)
                System.IO.File.WriteAllLines(File, achievements);
            return true;
        }
    }
}
