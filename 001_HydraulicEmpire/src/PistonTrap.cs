/*
 * Turns a placed piston trap into a tower that hits the ground unit with the most health in range,
 * or a flying unit that is netted. Each shot deals armour-piercing damage, applies a stun debuff
 * and plays a sound if the trap is on screen. The base body loops its "Always" clip, while one
 * extra part plays the "Firing" clip for each shot. Building, upgrading and model swaps share one
 * "Upgrade" clip: it plays reversed for building and for swaps, and forwards for upgrading. The
 * parts' clips are always set before the base Tower method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
	class PistonTrap : Tower
    { 
        public PistonTrap(Vector3 p, Object2d.PassObject PASSPROJECTILE, Object2d.PassObject PASSEFFECT) : base(GameGlobals.LoadedModels["PistonTrapAlways"], p, new Vector3(2.5f, 2.5f, 3f), new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), PASSPROJECTILE, PASSEFFECT)
        {
            // A graphicQuality of 1 picks the "256\\" subfolder and 0 picks "128\\". Any other
            // value adds no subfolder, so the path goes straight from the folder to the file name.
            string quality = "";
            string name = "PistonTrap";
            string folderName = "PistonTrap";

            
            if (Globals.graphicQuality == 1)
            {
                quality = "256\\";                
            }
            else if (Globals.graphicQuality == 0)
            {                
                quality = "128\\";
            } 

            // eff and eff2 are the same effect object, so the texture stored as "base" is the
            // diffuse map loaded on the next line.
            SkinnedEffect eff = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            SkinnedEffect eff2 = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            eff2.Texture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folderName + "\\" + quality + name + "_diffuse");
            AddAddonTex(eff.Texture, "base");              
		    normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folderName + "\\" + quality + name + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folderName + "\\" + quality + name + "_specular");

			id = 5;
			damage = (15.5f);
			// The shot timer is built from speed, so a shot can start at most once per 2900 timer
			// units.
			speed = 2900;
            shotTimer = new McTimer((int)(speed));

            SetPrice();

			totalValue = this.price;
			impassible = false;
			range = 2.5f;
			baseArmorPiercing = 6;

			// hitsAir false keeps flyers out by default. TargetHelper and CheckEngage still let a
			// netted flyer through.
			targetingMethod = "HighestHealth";
			hitsAir = false;						

			// The firing part copies the body's position, size, rotation and scale. noRot keeps it
			// from turning, which matches the empty RotateTower.
			parts.Add(new TowerPart(GameGlobals.LoadedModels["PistonTrapFiring"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
			parts[parts.Count - 1].NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folderName + "\\" + quality + name + "_normal");
            parts[parts.Count - 1].SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folderName + "\\" + quality + name + "_specular");
			parts[parts.Count - 1].RunClip("Firing", 9999999);
            parts[parts.Count - 1].noRot = true;            
            RunClip("Always", 9999999);
            attackAniTimer = new McTimer(900);
            menuPacket = new TowerMenuPackage(this, Convert.ToString(id), "Piston Trap");                        
            StartBuilding();

            this.name = "Piston Trap";
            portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\" + name + "Portrait"), new Vector2(0, 0), new Vector2(150f * GameGlobals.scaleX, 150f * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Towers\\PistonTrap");

            LoadUpgrades();
        }

        public override void  Update(List <Mob> mobs, int paused)
        {
               base.Update(mobs, paused);            
                        
               // While the trap is idle, the firing part only animates during a shot. Once its
               // player reports the clip has ended, animation stops and shootAni is cleared, so
               // the plunger rests until the next shot. This class only ever clears shootAni.
               // During an upgrade the part keeps animating.
               if (building == false && upgrading == false)
               {                   
                       if (parts[0].AnimationPlayer.Test() == true && shootAni == true)
                       {
                           parts[0].Animate = false;
                           shootAni = false;
                       }
                       else if (parts[0].AnimationPlayer.Test() == false && shootAni == true)
                       {
                           parts[0].Animate = true;                           
                       }
                       else
                       {
                           parts[0].Animate = false;
                       }

               }
               else if (upgrading == true)
               {
                   parts[0].Animate = true;
               }
               this.animate = true;
           
        }//end of update

        /// <summary>
        /// The target is dropped when it is inactive, dead, farther than range (2.5), or flying
        /// without a net. This assumes target is not null.
        /// </summary>
        public virtual void CheckEngage()
        {
            if (target.Active == false || target.Dead == true || Globals3d.Distance3d(pos, target.Pos) > range || (target.Flying == true && target.netted == false))
            {
                target = null;
            }
        }//end of check engage

        /// <summary>
        /// The trap has no turret to aim, so it starts an attack every time the shot timer fires,
        /// with no rotation check.
        /// </summary>
        public override void CheckRotAndFire(List <Mob> mobs)
        {            
            if (shotTimer.Test())
            {
                StartAttack(mobs);
            }
        }//end of check rot and fire

        /// <summary>
        /// The sound only plays when the trap's bounding box touches the view frustum, or
        /// alwaysDraw is set, and the sound limiter lets the sound in. It plays at 65% of the
        /// global sound volume.
        /// </summary>
        public override void FireProjectile(List <Mob> mobs)
        {            
            target.TakeDamage(TotalDamage, baseArmorPiercing, 0);
            target.AddBuff(new PistonStunDebuff(target, level, TotalDamage));
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw == true)
            {
                if (Globals.soundLimiter.AddSound("PistonTrap", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    sound.Play(Globals.volumeSound * 0.65f, 0 ,0);
                }
            }
        }//end of fire projectile        

        public override void FinishBuilding()
        {
            // Clearing the reverse flags before restarting the loops stops the reversed build clip
            // from carrying over into normal play.
            reverseAnimation = false;
            RunClip("Always", 9999999);            
            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", 9999999);            
            base.FinishBuilding();
        }//end of finish building

        public override void FinishUpgrade()
        {
            reverseAnimation = false;
            RunClip("Always", 9999999);
            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", 9999999);
            base.FinishUpgrade();
            swaping = false;
        }//end of finish upgrade           

        public override void RotateTower()
        {
            
        }        

        public override void StartAttack(List <Mob> mobs)
        {        
            parts[0].RunClip("Firing", 9999999);
            base.StartAttack(mobs);
        }//end of start attack        

        public override void StartBuilding()
        {                      
            // Building plays the "Upgrade" clip in reverse on both the body and the firing part.
            reverseAnimation = true;
            RunClip("Upgrade", 9999999);
            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);
            base.StartBuilding();
        }//end of start building

        public override void StartUpgrading()
        {              
            reverseAnimation = false;
            RunClip("Upgrade", 9999999);
            parts[0].reverseAnimation = false;
            parts[0].RunClip("Upgrade", 9999999);
            base.StartUpgrading();
        }//end of start upgrading

        public override void SwapModelOnUpgrade()
        {
            // The firing part gets a new model only at levels 3 and 5. Every other level keeps the
            // current model but still replays the reversed "Upgrade" clip.
            if (level == 3)
            {                
                parts[0].MyModel = GameGlobals.LoadedModels["PistonTrapUpgrade1"];
            }
            else if (level == 5)
            {                
                parts[0].MyModel = GameGlobals.LoadedModels["PistonTrapUpgrade2"];
            }
            reverseAnimation = true;
            RunClip("Upgrade", 9999999);
            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);
            base.SwapModelOnUpgrade();            
        }//end of swap model on upgrade

        public override bool TargetHelper(Mob MOB)
        {
            if (MOB.Flying == false || MOB.netted == true)
            {
                return true;
            }
            else return false;
        }//end of target helper

        public override void TurningAnimation()
        {
            
        }//end of turning animation
    }//End of class
}//End of namespace
