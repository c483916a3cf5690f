/*
 * Draws a doodad together with any number of attached doodads. The shadow-map pass and the main
 * pass both render the base model first, then each entry of extraModels in list order, passing the
 * same shadow map along.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class DooDadMultiModel : Doodad
    {
        /// <summary>
        /// Callers fill this after construction; while it is empty, the object draws like a plain
        /// Doodad.
        /// </summary>
        public List<Doodad> extraModels = new List<Doodad>();

        public DooDadMultiModel(Model MODEL, Vector3 POS, Vector3 DIMS, Vector3 ROT, Vector3 SCALE)
            :base(MODEL, POS, DIMS, ROT, SCALE)
        {

        }

        public override void DrawShadowMap()
        {
            base.DrawShadowMap();
            for (int i = 0; i < extraModels.Count; i++)
            {
                extraModels[i].DrawShadowMap();
            }
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            base.Draw(SHADOWMAP);
            for (int i = 0; i < extraModels.Count; i++)
            {
                extraModels[i].Draw(SHADOWMAP);
            }
        }
    }
}
