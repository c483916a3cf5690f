/*
 * Defines the Shifter platform enemy as a Mob. Its constructor sets stats from level and
 * difficultyBonus, starts the Walk animation, loads the Shifter textures chosen by graphics
 * quality and tries to load a portrait. Update only delegates to Mob.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    internal class ShifterPlatform : Mob
    {
        public List<Mob> seats = new List<Mob>();
        public EndingThread armorThread;

        public ShifterPlatform(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            :
            base(Globals.content.Load<Model>(@"assets\Bots\Shifter\ShifterPlatform"), POS, new Vector3(2.1f, 2.1f, 2.4f), new Vector3(0, 0, 0), new Vector3(1), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 8;
            speedBase = 5.9f;
            // Per-frame speed comes from the per-second base; at 60 FPS it is 5.9 / 60, about
            // 0.098.
            speed = speedBase / Globals.currentFPS;
            baseHealth = 95;
            // Health grows geometrically per level above 1; at level 1 the power term is 1, so
            // maxHealth is 95 × difficultyBonus.
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow(1 + GameGlobals.mobLevelScaleing, level - 1);
            health = maxHealth;

            // Armor rises linearly by .09 per level, so level 1 gives 1.5 and level 11 gives 2.4.
            armorValue = 1.5f + (.09f * (level - 1));
            exp = 6f * difficultyBonus;
            baseScrap = 3 * difficultyBonus * (float)Math.Pow(1 + GameGlobals.mobLevelScaleing, level - 1);

            clip = skinningData.AnimationClips[@"Walk"];
            animationPlayer.StartClip(clip);
            az = new McTimer(300);
            string QUAL = "";
            string NAME = "Shifter";
            string FLDRNAME = "Shifter";
            

            // Bots use smaller texture folders than level assets: quality 1 selects 256, quality 0
            // selects 128, and any other value uses no size folder.
            if (Globals.graphicQuality == 1)
            {
                QUAL = @"256\";
            }
            else if (Globals.graphicQuality == 0)
            {
                QUAL = @"128\";
            }
            SkinnedEffect eff = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            eff.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + FLDRNAME + @"\" + QUAL + NAME + "_diffuse");
            this.AddAddonTex(eff.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + FLDRNAME + @"\" + QUAL + NAME + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + FLDRNAME + @"\" + QUAL + NAME + "_specular");

            name = "Shifter";
            // Any exception while loading the portrait is swallowed, so construction still
            // succeeds and portrait keeps whatever value it had.
            try
            {
                this.portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\ShifterPortrait"), new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            }
            catch { }
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            base.Update(grid, mobs, towers);
            if (dead == false)
            {
            }
        }
    }
}
