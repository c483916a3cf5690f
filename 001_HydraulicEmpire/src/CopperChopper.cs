/*
 * Defines a flying mob that hovers near height 10, sinks while netted, and on death spawns a
 * ground-level explosion and puts a ZeppelinDebuff on towers within range. The constructor scales
 * its stats by wave level and difficulty, picks texture folders by graphics quality and loads a
 * portrait. Update adjusts height before handing off to Mob.Update, which later calls DeathAction
 * once the death sequence ends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class CopperChopper : Mob
    {
        float debuffRange;

        public CopperChopper(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            : base(Globals.content.Load<Model>("assets\\Bots\\CopperChopper\\CopperChopper"), POS, new Vector3(2.2f, 2.2f, 2.2f), new Vector3(0f, 0f, 0f), 
            new Vector3(1), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 3;
            onFire = false;
            flying = true;
            speedBase = 5.6f;
            speed = speedBase / Globals.currentFPS;
            baseHealth = 34;
            // The Mob constructor has already set difficultyBonus and level. At wave 1 the power
            // term is 1, so at difficulty 0 health is 34 × 0.93 = 31.62; each later wave
            // multiplies it by a further 1 + mobLevelScaleing.
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow(1.0f + GameGlobals.mobLevelScaleing, level - 1);
            health = maxHealth;
            // Armor grows 0.015 per level above 1, so level 1 gives 0.15 and level 11 gives 0.30.
            armorValue = 0.15f + (0.015f * (level - 1));
            exp = 3 * difficultyBonus;
            baseScrap = 2.25f * (float)Math.Pow(1.0f + GameGlobals.mobLevelScaleing, level - 1);
            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);

            string GRAPHICSQUALITYADDON = "";
            string NAME = "CopperChopper";
            string FOLDERNAME = "CopperChopper";
            // Quality 1 loads from the 256 subfolder and 0 from the 128 subfolder; any other value
            // loads straight from the mob's folder.
            if (Globals.graphicQuality == 1)
            {
                GRAPHICSQUALITYADDON = "256\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                GRAPHICSQUALITYADDON = "128\\";
            }

            SkinnedEffect BODY = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            BODY.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + FOLDERNAME + "\\" + GRAPHICSQUALITYADDON + NAME + "_diffuse");
            AddAddonTex(BODY.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + FOLDERNAME + "\\" + GRAPHICSQUALITYADDON + NAME + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + FOLDERNAME + "\\" + GRAPHICSQUALITYADDON + NAME + "_specular");

            debuffRange = 9;
            // If the portrait fails to load, the exception is swallowed and the generic portrait
            // set by Mob stays.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\CopperChopperPortrait"),
                    new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192f, 185f), Color.White);
            }
            catch
            { }

            name = "Copper Chopper";
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            // While netted the chopper drops 0.4 per update until it is at or below 0.4. Otherwise
            // it climbs 0.2 per update back toward hover height, capped at 10.
            if (netted && pos.Z > 0.4f)
            {
                Pos = new Vector3(pos.X, pos.Y, pos.Z - 0.4f);
            }
            if (!netted && pos.Z < 9.8f)
            {
                Pos = new Vector3(pos.X, pos.Y, pos.Z + 0.2f);
                if (Pos.Z > 10)
                {
                    Pos = new Vector3(pos.X, pos.Y, 10);
                }
            }

            base.Update(grid, mobs, towers);
        }

        public override void DeathAction(List<GridObject> towers)
        {
            float HOVERHEIGHT = 9;
            if (netted)
            {
                HOVERHEIGHT = 0;
            }

            // Effects sit 9 below the body, at ground level, unless the mob is netted and already
            // low.
            ReturnEffect(new ZeppelinExplosion(new Vector3(Pos.X, Pos.Y, Pos.Z - HOVERHEIGHT), 1));
            ReturnEffect(new ZeppelinExplosionFire(new Vector3(Pos.X, Pos.Y, Pos.Z - HOVERHEIGHT), 1));
            for (int i = 0; i < towers.Count; i++)
            {
                // Distance is measured from a point 9 below the body. Every entry in towers must
                // be a Tower, or the cast below throws.
                float TEMPDIST = Globals3d.Distance3d(pos - new Vector3(0, 0, 9), towers[i].Pos);
                if (debuffRange >= TEMPDIST)
                {
                    Tower TEMPTOWER = (Tower)towers[i];
                    if (!TEMPTOWER.CheckForBuff("ZeppelinDebuff", true))
                    {
                        TEMPTOWER.AddBuff(new ZeppelinDebuff(TEMPTOWER));
                    }
                }
            }
            active = false;
        }
    }
}
