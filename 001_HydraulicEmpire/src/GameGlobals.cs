/*
 * Holds program-wide static state that any class can read and write: login strings, screen scale
 * factors, cached models and textures, sound settings, spawn counters with their caps, mob scaling
 * factors, Steam and achievement handles, and the save and settings objects.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using Object2d;
using Object3d;
using Steamworks;

namespace Hydraulic_Empire
{
    public class GameGlobals
    {
        public static string username;
        public static string password;

        /// <summary>
        /// Layout multiplies pixel sizes by these factors; for example, the upgrade menu's 280-wide
        /// frame becomes 280 × scaleX.
        /// </summary>
        public static float scaleX;
        public static float scaleY;
        public static float heroScore = 0;

        public static TutorialBit privacyPollicy;

        public static HighscoresClick CallHighscores;

        public static List<Cursor> cursors = new List<Cursor>();

        /// <summary>
        /// Models and textures are keyed by name and shared by every user of this class.
        /// </summary>
        public static Dictionary<String, Model> LoadedModels = new Dictionary<String, Model>();
        public static Dictionary<String, Texture2D> LoadedTextures = new Dictionary<String, Texture2D>();

        //Where Sound information will be stored.
        public static List<SoundOption> bkgSounds = new List<SoundOption>();
        public static bool sound = false;

        public static bool agreement = false;
        public static bool resetGame = false;
        public static float soundVolume = 5;

        public static float scale = 1.0f;

        /// <summary>
        /// Each spawn counter is paired with a cap: 7 for projectile spawns and 2 for sound spawns.
        /// </summary>
        public static int projectileSpawns = 0;
        public static int maxProjectileSpawns = 7;

        public static int soundSpawns = 0;
        public static int maxSoundSpawn = 2;

        public static int cursorSlot = 0;

        public static float mobLevelScaleing = .0962f;
        public static float mobBountyScaleing = .05f;

        public static WeightedList mobsKilled = new WeightedList();
        public static SteamManager steamManager;

        public static AchievementFlags achievementFlags;

        public static Save save;
        public static Settings settings;
    }
}
