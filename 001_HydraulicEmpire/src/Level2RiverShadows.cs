/*
 * Places the baked level 2 river shadow model as a doodad. It does nothing beyond the base
 * constructor: no textures, shader or ground flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class Level2RiverShadows :Doodad
    {
        public Level2RiverShadows(Vector3 POS, Vector3 ROT, Vector3 SCALE) : 
            base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level2RiverShadows"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
        }
    }
}
