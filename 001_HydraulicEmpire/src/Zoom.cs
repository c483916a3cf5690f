/*
 * Defines the Zoom mob. Its constructor sets a per-frame speed, level-scaled health, armor and
 * scrap values, starts the Walk clip, and loads its skinned textures and portrait; Update calls
 * the base Mob update.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    class Zoom : Mob
    {
        public Mob tinkerSlot;

        public Zoom(Vector3 POS, int WAVE, int DIFFICULTY, Object2d.PassObject RETURNSCRAP, Object2d.PassObject RETURNEFFECT, Object2d.PassObject RETURNPROJECTILE, Object2d.PassObject RETURNMOB)
            : base(Globals.content.Load<Model>("assets\\Bots\\Zoom\\Zoom"), POS, new Vector3(1.8f, 1.8f, 2.6f), new Vector3(0), new Vector3(1), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 7;
            speedBase = 6.05f;
            // Speed is per frame: at 60 FPS, 6.05 / 60 ≈ 0.101 per update, fixed by the frame rate
            // current when the mob is built.
            speed = speedBase / Globals.currentFPS;

            baseHealth = 75f;
            // Health compounds by mobLevelScaleing per level above 1: with a bonus of 1 and a
            // scaling of 0.1, level 3 gives 75 × 1.21 = 90.75.
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow((1 + GameGlobals.mobLevelScaleing), (double)(level - 1));
            health = maxHealth;

            // Armor grows linearly by 0.05 per level above 1, so level 3 has 0.1.
            armorValue = 0f + .05f * (float)(level - 1);

            exp = 5f * difficultyBonus;

            // Scrap compounds like health but uses mobBountyScaleing and ignores difficultyBonus.
            baseScrap = 5f * ((float)Math.Pow((1 + GameGlobals.mobBountyScaleing), (double)(level - 1)));

            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);
            animationSpeed = 1f;
            az = new McTimer(200);
  
            string resSize = "";
            string fileType = "Zoom";
            string textureName = "Zoom";

            // Bot textures use a lower tier than the scenery: 256 at quality 1, 128 at quality 0,
            // and no subfolder otherwise.
            if (Globals.graphicQuality == 1f)
            {
                resSize = "256\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "128\\";
            }

            SkinnedEffect effect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + textureName + "\\" + resSize + fileType + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + textureName + "\\" + resSize + fileType + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + textureName + "\\" + resSize + fileType + "_specular");

            name = "Zoom";

            // Any failure while loading or building the portrait is swallowed, which leaves
            // portrait as it was.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\ZoomPortrait"), new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            }
            catch { }
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            
            base.Update(grid, mobs, towers);
            if (!dead)
            {
            }
        }
    }
}
