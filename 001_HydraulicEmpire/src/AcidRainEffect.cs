/*
 * Builds a pulsing acid cloud with three scrolling rain layers and a puddle beneath it, all loaded
 * from particle assets when constructed. The cloud itself is the base Effect3d, and the four child
 * effects are held in fields. The child effects are not attached to the base object, so Update and
 * Draw forward each call to every child by hand. Each frame the cloud's uniform scale follows a
 * sine wave around its starting size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    public class AcidRainEffect : Effect3d
    {
        float posShift;
        float scaleShift;
        float radius;
        
        Vector3 startPos;
        Vector3 startScale;

        Effect3d rainWide;
        Effect3d rainMid;
        Effect3d rainSlim;
        Effect3d acidPuddle;

        public AcidRainEffect(Vector3 POS, float RADIUS, int DURRATION)
            : base(Globals.content.Load<Model>("assets\\Particles\\AcidCloud"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(2), new Vector3(0, 0, 0))
        {
            shaderPackage = new PlainColorPackage();

            string resFolder = "";
            string TEXTURE = "AcidCloud";
            string NORMALMAP = "";

            // Quality levels 0 and 1 load the cloud texture from the "256" subfolder; any other
            // level loads it straight from the Particles folder.
            if (Globals.graphicQuality == 1 || Globals.graphicQuality == 0)
            {
                resFolder = "256\\";
            }

            // The cast assumes the cloud model's first mesh uses a BasicEffect, and it throws if
            // it does not.
            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + resFolder + TEXTURE);
            AddAddonTex(basicEffect.Texture, "base");

            radius = RADIUS;
            duration = new McTimer(DURRATION);
            // Next(1, 1000) yields 1 to 999, so each cloud starts at a random phase between 0.001
            // and 0.999.
            scaleShift = Globals.rand.Next(1, 1000) / 1000.0f;
            posShift = Globals.rand.Next(1, 1000) / 1000.0f;
            startPos = new Vector3(pos.X, pos.Y, pos.Z);
            startScale = new Vector3(scale.X, scale.Y, scale.Z);
            alpha = 0.7f;

            // The three rain layers sit at Y offsets +1, 0 and -1 and 4 units lower on Z, and each
            // scrolls its UVs at a different speed.
            rainWide = new Effect3d(Globals.content.Load<Model>("assets\\Particles\\AcidRainWide"), new Vector3(startPos.X, startPos.Y + 1, startPos.Z - 4),
            new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1), new Vector3(0, 0, 0));
            rainWide.shaderPackage = new FlowPackage();
            rainWide.shaderPackage.uvSpeed = new Vector2(0, -0.018f);

            rainMid = new Effect3d(Globals.content.Load<Model>("assets\\Particles\\AcidRainMid"), new Vector3(startPos.X, startPos.Y + 0, startPos.Z - 4),
            new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1), new Vector3(0, 0, 0));
            rainMid.shaderPackage = new FlowPackage();
            rainMid.shaderPackage.uvSpeed = new Vector2(0, -0.01f);

            rainSlim = new Effect3d(Globals.content.Load<Model>("assets\\Particles\\AcidRainSlim"), new Vector3(startPos.X, startPos.Y - 1, startPos.Z - 4),
            new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1), new Vector3(0, 0, 0));
            rainSlim.shaderPackage = new FlowPackage();
            rainSlim.shaderPackage.uvSpeed = new Vector2(0, -0.015f);

            // The puddle sits 8.9 lower on Z and is scaled uniformly by radius; its diffuse
            // texture is registered under key "2" and then selected.
            acidPuddle = new Effect3d(Globals.content.Load<Model>("assets\\Particles\\AcidPuddle"), new Vector3(startPos.X, startPos.Y, startPos.Z - 8.9f),
            new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(radius), new Vector3(0, 0, 0));
            acidPuddle.shaderPackage = new PlainColorPackage();
            acidPuddle.NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\AcidPuddle_normal");
            acidPuddle.SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\AcidPuddle_specular");
            acidPuddle.Alpha = 0.7f;
            acidPuddle.AddonTextures.Add(new Object3d.AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\AcidPuddle"), "2"));
            acidPuddle.SetTex("2");
        }

        public override void Update()
        {
            base.Update();
            
            scaleShift += 0.3f;
            posShift += 0.3f;

            // The scale swings between 0.90 and 1.00 of startScale.X on all axes, so a start of 2
            // gives a range from 1.8 to 2.0.
            scale = new Vector3((float)Math.Sin(scaleShift) * ((float)0.05f * startScale.X) + (float)0.95f * startScale.X);


            rainWide.Update();
            rainMid.Update();
            rainSlim.Update();
            acidPuddle.Update();
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            // The cloud is drawn first, then the rain layers, then the puddle, and all of them
            // share the same shadow map.
            base.Draw(SHADOWMAP);
            
            rainWide.Draw(SHADOWMAP);
            rainMid.Draw(SHADOWMAP);
            rainSlim.Draw(SHADOWMAP);
            acidPuddle.Draw(SHADOWMAP);
        }
    }
}
