/*
 * Gives billboard effects a lifetime: each Update advances the duration timer from
 * Globals.gameTime, sets finished once the timer tests true, then runs the billboard update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    public class Effect3d : Billboard
    {
        public bool finished;
        /// <summary>
        /// Subclasses replace this default McTimer of 100 to set their own lifetime.
        /// </summary>
        protected McTimer duration;
        protected SoundEffect hitSound;

        public Effect3d(Model MODEL, Vector3 POS, Vector3 DIMS, Vector3 ROT, Vector3 SCALE, Vector3 ROTDIRECTIONS)
            : base(MODEL, POS, DIMS, ROT, SCALE, ROTDIRECTIONS)
        {
            finished = false;
            duration = new McTimer(100);
        }

        public override void Update()
        {
            duration.UpdateTimer(Globals.gameTime);
            if (duration.Test())
            {
                finished = true;
            }
            base.Update();
        }
    }
}
