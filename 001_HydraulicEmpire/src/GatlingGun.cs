/*
 * A tower made of a base model running the "Always" clip plus two TowerParts: parts[0] fires and
 * parts[1] turns. Building and model swaps play the "Upgrade" clip in reverse. The Finish methods
 * then restore the looping clips before calling the base. At levels 3 and 5 the firing part gets a
 * new model and extra muzzle effects.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Object2d;
using Object3d;
using Steamworks;

namespace Hydraulic_Empire
{
    class GatlingGun:Tower
    {
        public GatlingGun(Vector3 p, PassObject PASSPROJECTILE, PassObject PASSEFFECT)
            : base(GameGlobals.LoadedModels["GatlingAlways"], p, new Vector3(2.5f, 2.5f, 3), new Vector3(0,0,0), new Vector3(1), PASSPROJECTILE, PASSEFFECT)
        {
            normalTexture = GameGlobals.LoadedTextures["GatlingNormal"];
            specularTexture = GameGlobals.LoadedTextures["GatlingSpecular"];

            id = 1;

            damage = 4.1f;

            speed = 690;//used for attack speed

            // The shot timer period is the 690 attack speed set just above.
            shotTimer = new McTimer((int)speed);

            SetPrice();

            // Must follow SetPrice so the tower's total value starts at the computed price.
            totalValue = price;

            // Add order fixes the indices: every later method addresses the firing part as
            // parts[0] and the turning part as parts[1].
            parts.Add(new TowerPart(GameGlobals.LoadedModels["GatlingFiring"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[parts.Count-1].NormalTexture = normalTexture;
            parts[parts.Count-1].SpecularTexture = specularTexture;
            // The very long duration keeps the clip running until another RunClip replaces it.
            parts[parts.Count-1].RunClip("Firing",9999999);

            parts.Add(new TowerPart(GameGlobals.LoadedModels["GatlingTurning"],
                p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));

            parts[parts.Count - 1].NormalTexture = normalTexture;
            parts[parts.Count - 1].SpecularTexture = specularTexture;
            parts[parts.Count - 1].RunClip("Turning", 9999999);

            RunClip("Always", 9999999);

            // The firing part animates only until this 300-unit timer elapses after an attack (see
            // Update).
            attackAniTimer = new McTimer(300);

            menuPacket = new TowerMenuPackage(this, Convert.ToString(id), "Gatling Gun");

            // Must come after both parts are added, because StartBuilding indexes parts[0].
            StartBuilding();

            name = "Gatling Gun";

            portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\GatlingGunPortrait"),
                new Vector2(0, 0), new Vector2(150*GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);

            LoadUpgrades();
        }

        public override void Update(List<Mob> mobs, int paused)
        {
            base.Update(mobs, paused);

            if (parts.Count > 0)
            {
                // The barrels animate during the attack window and throughout building or
                // upgrading; otherwise they hold still.
                if (attackAniTimer.Test() == false || upgrading || building)
                {
                    parts[0].Animate = true;
                }
                else
                {
                    parts[0].Animate = false;
                }
            }
            // The base model is forced to animate every frame, whatever the base update set.
            animate = true;
        }

        public override void StartAttack(List<Mob> mobs)
        {
            PassEffect(new GatlingMuzzle(Vector3.Zero, this, "Barrel"));

            // The extra muzzles match the barrels added by the level 3 and level 5 model swaps in
            // SwapModelOnUpgrade.
            if (level >= 3)
            {
                PassEffect(new GatlingMuzzle(Vector3.Zero, this, "LeftBarrel"));
            }
            if (level >= 5)
            {
                PassEffect(new GatlingMuzzle(Vector3.Zero, this, "RightBarrel"));
            }

            base.StartAttack(mobs);
        }

        public override void FinishBuilding()
        {
            reverseAnimation = false;
            RunClip("Always", 9999999);

            if (parts.Count > 0)
            {
                parts[0].reverseAnimation = false;
                // The clips restart forward after the reversed build animation, and the base
                // finishes the build only after that.
                parts[0].RunClip("Firing", 9999999);

                parts[1].reverseAnimation = false;
                parts[1].RunClip("Turning", 9999999);
            }
            base.FinishBuilding();
        }

        public override void FinishUpgrade()
        {
            reverseAnimation = false;
            RunClip("Always", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", 9999999);

            parts[1].RunClip("Turning", 9999999);

            base.FinishUpgrade();

            // Cleared after the base FinishUpgrade runs, so the base still sees the swap flag
            // while it finishes.
            swaping = false;
        }

        public override void StartBuilding()
        {
            reverseAnimation = true;
            RunClip("Upgrade", 9999999);

            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);

            base.StartBuilding();
        }

        public override void StartUpgrading()
        {
            // Only parts[0] has its reverse flag cleared here; the base model keeps whatever
            // reverseAnimation it had.
            RunClip("Upgrade", 9999999);
            parts[0].reverseAnimation = false;
            parts[0].RunClip("Upgrade", 9999999);

            base.StartUpgrading();
        }

        public override void SwapModelOnUpgrade()
        {
            // Only levels 3 and 5 change the model; at other levels the reversed Upgrade clip
            // below still plays on the current model.
            if (level == 3)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["GatlingUpgrade1"];
            }
            else if (level == 5)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["GatlingUpgrade2"];
            }

            //called 1/2 way through the upgrading
            reverseAnimation = true;
            RunClip("Upgrade", 9999999);

            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);

            base.SwapModelOnUpgrade();
        }
    }
}
