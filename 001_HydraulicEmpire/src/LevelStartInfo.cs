/*
 * Holds a level's id, difficulty and the names of the towers allowed on it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;
using Object3d;
using Steamworks;

namespace Hydraulic_Empire
{
    // Challenge mode


    public class LevelStartInfo
    {
        public int id;
        public int difficulty;

        // These are all the towers that can be used
        public List<String> towers = new List<String>();

        public LevelStartInfo(int ID, int DIFFICULTY, Object INFO)
        {
            id = ID;
            difficulty = DIFFICULTY;
            // Replaces the initialised list; INFO must be a List<String> or null, since any other
            // type throws InvalidCastException and null leaves towers null.
            towers = (List<String>)INFO;
        }
    }
}
