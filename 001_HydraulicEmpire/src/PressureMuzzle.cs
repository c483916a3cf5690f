/*
 * An air-release muzzle effect tied to a tower. Each update it moves to the tower's first part and
 * copies that part's Z rotation. It then sets its world matrix to a named bone's position, while
 * its scale grows over a 175 duration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class PressureMuzzle : Effect3d
    {
        private int shots;
        private int currentShot;
        private string boneName;
        Tower shootingTower;

        #region Constructor
        public PressureMuzzle(Vector3 POS, Tower SHOOTINGTOWER, string BONENAME)
            :   base(Globals.content.Load<Model>("assets\\Particles\\AirRelease"), POS,       new Vector3(1, 1, 1),
            new Vector3(0, 0, 0), new Vector3(1), new Vector3(1, 1, 1))
        {
            shaderPackage = new PlainColorPackage();

            // Set The Body Texture.
            string path = "";
            string fileBase = "AirRelease";
            string dir = "";
            if (Globals.graphicQuality == 1 || Globals.graphicQuality == 0)
                path = "256\\";

            BasicEffect eff = (BasicEffect)myModel.Meshes[0].Effects[0];
            eff.Texture =
                Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + dir + path + fileBase);
            AddAddonTex(eff.Texture, "base");

            duration = new McTimer(175);
            boneName = BONENAME;
            shootingTower = SHOOTINGTOWER;
            shots = 3;
            currentShot = 0;
        }
        #endregion

        public override void Update()
        {
            // base.Update runs first, so the position, rotation and world matrix set below are the
            // ones that hold for this frame. shootingTower.parts must have at least one element.
            base.Update();
            // Update To Track The Barrel.
            pos = new Vector3(shootingTower.parts[0].Pos.X,
                shootingTower.parts[0].Pos.Y,
                shootingTower.parts[0].Pos.Z);
            rot = new Vector3(0,0,shootingTower.parts[0].Rot.Z);
            // Transforming the origin by the bone's absolute transform gives the bone's position.
            // That position is scaled component by component by the part's scale and then becomes
            // a pure translation, so no rotation goes into worldMat.
            Vector3 bonePosition = Vector3.Transform(Vector3.Zero,
                shootingTower.parts[0].GetAbsoluteTransform(boneName)) * shootingTower.parts[0].Scale;
            worldMat = Matrix.CreateTranslation(bonePosition);
            // Scale runs from 0.2 at the start to 1.0 when Timer reaches MSec.
            scale = new Vector3(duration.Timer/(float)duration.MSec * .8f + .2f);
        }
        public override void Draw()
        {
            base.Draw();
        }
    }
}
