/*
 * Loads a level's doodads from an XML file, keeping them ordered by distance from the view
 * position, and renders them in two passes. Update lazily renders a shadow map once into a render
 * target whose size depends on shadow quality, then publishes it globally. Draw uses that map for
 * opaque assets first and alpha assets second.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    class Scene
    {
        List<Doodad> assets = new List<Doodad>();
        String fileName;
        String zoneName;
        Doodad ground;

        public Texture2D shadowMap;
        public RenderTarget2D renderTarget;

        public Scene(String FILENAME, Vector3 VIEWPOS)
        {
            fileName = FILENAME;
            var gameData = XDocument.Load("XML/" + FILENAME);
            List<XElement> content = (from t in gameData.Descendants("Asset") select t).ToList();
            Type t1;
            Doodad add;
            Vector3 rot, pos;
            bool placed = false;
            for(int k=0; k<content.Count;k++)
            {
                add = null;
                // Each Asset's name must match a type in the Hydraulic_Empire namespace. Passing
                // true makes an unknown name throw instead of returning null.
                t1 = Type.GetType("Hydraulic_Empire."+content[k].Element("name").Value, true);
                rot = new Vector3((float)Convert.ToDouble(content[k].Element("Rot").Element("x").Value, Globals.culture),
                    (float)Convert.ToDouble(content[k].Element("Rot").Element("y").Value, Globals.culture),
                    (float)Convert.ToDouble(content[k].Element("Rot").Element("z").Value, Globals.culture));
                pos = new Vector3((float)Convert.ToDouble(content[k].Element("Pos").Element("x").Value, Globals.culture),
                        (float)Convert.ToDouble(content[k].Element("Pos").Element("y").Value, Globals.culture),
                        (float)Convert.ToDouble(content[k].Element("Pos").Element("z").Value, Globals.culture));
                    // The chosen type needs a constructor taking (position, rotation, scale) as
                    // three Vector3 values, matching the landscape classes.
                    add = (Doodad)Activator.CreateInstance(t1, new object[] { pos,
                    rot, new Vector3((float)Convert.ToDouble(content[k].Element("scale").Element("x").Value, Globals.culture),
                        (float)Convert.ToDouble(content[k].Element("scale").Element("y").Value, Globals.culture),
                        (float)Convert.ToDouble(content[k].Element("scale").Element("z").Value, Globals.culture))});
                    // Every loaded asset gets the same quarter-turn about the X axis.
                    add.RotMatrixAdditions = Matrix.CreateRotationX(MathHelper.PiOver2);
                    
                add.DistFromCamera = Globals3d.Distance3d(add.Pos, VIEWPOS);
                // Insertion keeps assets sorted nearest-first. With distances [5, 10], a new 7
                // goes to index 1. Because the comparison is strict, a tie lands after the
                // existing equal entry, and anything farther than all others is appended. The
                // order is fixed at load using VIEWPOS.
                placed = false;
                for (int j = 0; j < assets.Count; j++)
                {
                    if (assets[j].DistFromCamera > add.DistFromCamera)
                    {
                        assets.Insert(j, add);
                        placed = true;
                        break;
                    }
                }
                if (!placed)
                    assets.Add(add);
            }
            // The resolution is 2048 by default, 1024 at shadow quality 1, and 512 at quality 0 or
            // -1.
            int res=2048;
            if (Globals.shadowQuality == 1)
                res = 1024;
            else if (Globals.shadowQuality == 0 || Globals.shadowQuality==-1)
                res = 512;
            renderTarget = new RenderTarget2D(Globals3d.graphicsDevice, res, res, false, Globals3d.graphicsDevice.DisplayMode.Format, DepthFormat.Depth24);
        }

        public void Update()
        {
            // The shadow map is rendered only on the first Update and stays non-null afterwards.
            // Until then, Draw passes null.
            if (shadowMap == null)
            {
                CreateShadowMap();
                Globals3d.SceneShadowMap = shadowMap;
            }
            for (int k = 0; k < assets.Count(); k++)
                assets[k].Update();
        }

        public void CreateShadowMap()
        {
            Globals3d.graphicsDevice.SetRenderTarget(renderTarget);
            // The target is cleared to white with depth 1 before anything is drawn into it.
            Globals3d.graphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.White, 1, 0);

            DrawShadowMap();

            // Setting the target back to null restores the back buffer for normal drawing.
            Globals3d.graphicsDevice.SetRenderTarget(null);

            // RenderTarget2D derives from Texture2D, so shadowMap refers to the render target
            // itself.
            shadowMap = (Texture2D)renderTarget;
        }

        public void DrawShadowMap()
        {
            // At quality -1 nothing is drawn, so the map stays the cleared white.
            if (Globals.shadowQuality != -1)
            {
                if (ground != null)
                    ground.Draw();
                // Ground-flagged assets are excluded here, but alpha assets are not filtered by
                // IsGround.
                for (int k = 0; k < assets.Count(); k++)
                    if (!assets[k].HasAlpha && !assets[k].IsGround)
                        assets[k].DrawShadowMap();
                for (int k = 0; k < assets.Count(); k++)
                    if (assets[k].HasAlpha)
                    {
                        assets[k].DrawShadowMap();
                        assets[k].DrawShadowMap();
                    }
            }
        }

        public void Draw()
        {
            if (ground != null)
                ground.Draw();
            for (int k = 0; k < assets.Count(); k++)
            {
                // Each asset's exception is written to debug output, so one failing asset does not
                // stop the rest from drawing.
                try
                {
                    if (!assets[k].HasAlpha)
                        assets[k].Draw(shadowMap);
                } catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e);
                }
            }
            for (int k = 0; k < assets.Count(); k++)
            {
                try
                {
                    if (assets[k].HasAlpha)
                        assets[k].Draw(shadowMap);
                } catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e);
                }
            }
        }
    }
}
