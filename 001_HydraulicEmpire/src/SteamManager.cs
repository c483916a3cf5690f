/*
 * Wraps the Steamworks.NET API. The constructor initialises Steam and records success in isInit,
 * reads the persona name into GameGlobals.username, and only on success registers the overlay and
 * stats callbacks and requests current stats. The callbacks post messages to Globals.msgList and
 * track overlayActive. SetAchievement unlocks and uploads an achievement.
 */
using Steamworks;
using System;
using System.Text.RegularExpressions;
using Object2d;

namespace Hydraulic_Empire
{
    public class SteamManager
    {
        /// <summary>
        /// These callback objects are kept in fields so they stay referenced while the manager
        /// exists; Steamworks.NET invokes them during SteamAPI.RunCallbacks.
        /// </summary>
        protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
        protected Callback<UserStatsReceived_t> UserStatsRecieved;
        public bool isInit;
        public bool overlayActive;

       public SteamManager()
        {
            overlayActive = false;
            InitSteam();
            // Callbacks and the stats request happen only after a successful Init.
            if (isInit == true)
            {
                this.m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(new Callback<GameOverlayActivated_t>.DispatchDelegate(this.OnGameOverlayActivated));
                this.UserStatsRecieved = Callback<UserStatsReceived_t>.Create(new Callback<UserStatsReceived_t>.DispatchDelegate(this.OnStatsRecieved));
                GetStats();
            }
    
        }



        public void InitSteam()
        {
            // An exception from SteamAPI.Init, for example when the native library cannot load,
            // leaves isInit false instead of propagating.
            try
            {
                isInit = SteamAPI.Init();
                try
                {
                    // Every character outside U+0000–U+007F is removed, so a name like "Zoë"
                    // becomes "Zo"; a failure here is swallowed and leaves the username unchanged.
                    GameGlobals.username = Regex.Replace(SteamFriends.GetPersonaName(), @"[^\u0000-\u007F]", string.Empty);
                }
                catch
                {
                }
            }
            catch
            {
                isInit = false;
            }
        }

        public void GetStats()
        {
            SteamUserStats.RequestCurrentStats();
        }

        private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
        {
            // A nonzero m_bActive means the overlay opened; zero means it closed.
            if (pCallback.m_bActive != 0)
            {
                Globals.msgList.Add(new Message("Overlay Active"));
                overlayActive = true;
            }
            else
            {
                overlayActive = false;
                Globals.msgList.Add(new Message("Overlay Close"));
            }
        }

        private void OnStatsRecieved(UserStatsReceived_t pCallback)
        {
            // Any result other than k_EResultNone takes the "Got Stats" branch.
            if (pCallback.m_eResult != EResult.k_EResultNone)
            {
                Globals.msgList.Add(new Message("Got Stats"));
            }
            else
            {
                Globals.msgList.Add(new Message("No Stats"));
            }
        }

        public void SetAchievement(string NAME)
        {
            // SetAchievement changes only the local stats state, and StoreStats then sends it to
            // Steam.
            SteamUserStats.SetAchievement(NAME);
            SteamUserStats.StoreStats();
        }
    }
}
