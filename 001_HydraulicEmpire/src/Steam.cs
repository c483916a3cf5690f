/*
 * Defines a steam puff as an Effect3d. Its texture is picked at random from five steam images, and
 * its lifetime is held by an McTimer. On each Update after the base update, the puff moves by a
 * fixed step and grows and fades according to the ratio of the timer's Timer to its MSec.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Steam : Effect3d
    {
        /// <summary>
        /// Multiplier applied on top of the growth curve, kept from the SCALE argument.
        /// </summary>
        private float ExtraScale;
        /// <summary>
        /// Portion of alpha removed by the end of the ratio. 0 never fades and 1 fades fully.
        /// </summary>
        private float fadeSpeed;
        /// <summary>
        /// Offset added to pos on every Update call, not scaled by elapsed time.
        /// </summary>
        private Vector3 direction;

        public Steam(Vector3 POS, Vector3 DIRECTION, int DURATION, float SCALE, float FADESPEED)
            : base(Globals.content.Load<Model>("assets\\Particles\\Steam1"),
            POS,
            new Vector3(1f, 1f, 1f),
            new Vector3(0f, 0f, 0f),
            new Vector3(SCALE),
            new Vector3(1f, 1f, 1f))
        {
            shaderPackage = new PlainColorPackage();
            ExtraScale = SCALE;
            fadeSpeed = FADESPEED;

            duration = new McTimer(DURATION);
            direction = DIRECTION;

            // Next(1, 6) returns 1 through 5, one value for each steam texture below.
            int randNum = Globals.rand.Next(1, 6);

            if (randNum == 1)
                addonTextures.Add(new Object3d.AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\Steam1"), "2"));
            else if (randNum == 2)
                addonTextures.Add(new Object3d.AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\Steam2"), "2"));
            else if (randNum == 3)
                addonTextures.Add(new Object3d.AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\Steam3"), "2"));
            else if (randNum == 4)
                addonTextures.Add(new Object3d.AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\Steam4"), "2"));
            else
                addonTextures.Add(new Object3d.AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\Steam5"), "2"));

            // Selects the texture just added under key "2".
            SetTex("2");
        }

        public override void Update()
        {
            base.Update();
            pos += direction;

            // Size runs from 0.2 to 0.75 times ExtraScale as the ratio goes from 0 to 1. With
            // ExtraScale 2 that is 0.4 at the start and 1.5 at the end.
            scale = new Vector3(((float)duration.Timer / (float)duration.MSec * .55f) + .2f) * ExtraScale;
            // This simplifies to 1 minus ratio times fadeSpeed. With fadeSpeed 0.8, alpha is 1 at
            // ratio 0 and 0.2 at ratio 1.
            alpha = fadeSpeed - ((float)duration.Timer / (float)duration.MSec * fadeSpeed) + (1f - fadeSpeed);
        }
    }
}
