/*
 * Holds one patch record (its id, active value, name and date) along with a public list of
 * PatchNote entries. It loads the Arial16 sprite font through the shared content manager when
 * constructed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using steam = Steamworks;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class Patch
    {
        private SpriteFont font;
        private Animated2d bkg;
        private int patchID;
        private int patchActive;
        private string patchName;
        private string date;

        /// <summary>
        /// Starts empty, and the constructor does not fill it; because the list is public, notes
        /// are added by whatever code builds the patch.
        /// </summary>
        public List<PatchNote> notes = new List<PatchNote>();
        public Patch(int ID, int ACTIVE, string NAME, string DATE, int X, int Y)
        {
            patchID = ID;
            patchName = NAME;
            date = DATE;
            patchActive = ACTIVE;
            font = Globals.content.Load<SpriteFont>("Fonts\\Arial16");
        }

        public void Update()
        {
        }
        /// <summary>
        /// ID, Name and Active read and write the fields set in the constructor with no checks, so
        /// any value can be stored.
        /// </summary>
        public int ID
        {
            get
            {
                return patchID;
            }
            set
            {
                patchID = value;
            }
        }
        public string Name
        {
            get
            {
                return patchName;
            }
            set
            {
                patchName = value;
            }
        }
        public int Active
        {
            get
            {
                return patchActive;
            }
            set
            {
                patchActive = value;
            }
        }
        public void Draw()
        {
        }
    }
}
