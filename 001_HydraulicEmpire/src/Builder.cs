/*
 * Drives the player's hero unit. Each Update runs the head of a queue of named actions through
 * reflection; with no action queued it walks to and builds the first queued tower, and with
 * neither it shoots the mob that has travelled furthest within range. Range, damage, speed, attack
 * interval and mana regeneration come from the saved hero level and nine talent slots, and each
 * damage roll draws from a Vector2 range scaled by damageModifier and baseModifier. All movement
 * goes through Repath, which runs RepathRunThread on a worker thread: it steps along a straight
 * line, splices in A* detours from pathingGrid around blocked cells, then drops nodes it can skip.
 * Abilities take mana when their projectile spawns, TickMana refills it up to TotalMana, and
 * towers near the builder get speed and damage buffs while the matching aura talents are above
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    /// <summary>
    /// ay, pathNodes, moveTo, actions, currentClipName, damage and the clip helpers are not
    /// declared in this class and come from the Unit chain; the methods below read and write them
    /// directly.
    /// </summary>
    public class Builder : Unit
    {
        #region Variables

        /// <summary>
        /// One-shot path guards. While a guard is true, the next call of the matching behaviour
        /// repaths to its target and sets it false. ResetFlags sets the ability guards back to
        /// true, and the build loop does the same for switchedToTower, so a new target gets exactly
        /// one path request.
        /// </summary>
        public bool switchedToTower;
        public bool switchedToBomb;
        public bool switchedToAcid;
        public bool switchedToGrease;
        
        //Talent levels
        public int acidRainTalent;
        public int greaseTalent;
        public int placeBombTalent;
        public int snipeTalent;
        public int speedAuraTalent;
        public int damageAuraTalent;
        public int heroDamageTalent;
        public int heroSpeedTalent;
        public int scrapTalent;

        /// <summary>
        /// Compared against Distance3d in world units. FindTarget scales it by rangeModifier and
        /// the aura check scales it by 1.1.
        /// </summary>
        public float range;
        public float rangeModifier;
        public float maxRot;
        public float damageModifier;
        /// <summary>
        /// Both multiply every hero damage roll, through TotalDamage and DamageRange. WaveBuff
        /// compounds damageModifier, so two calls with 0.1 give 1.21.
        /// </summary>
        public float baseModifier;
        
        public float baseMana;
        public float currentMana;
        public float bombManaCost;
        public float acidRainManaCost;
        public float snipeManaCost;
        public float greaseCost;
        /// <summary>
        /// Fraction of TotalMana regained on each mana tick. With 100 mana and scrapTalent 0 that
        /// is 0.13 per tick.
        /// </summary>
        public float manaTickPercent;

        /// <summary>
        /// Base for both speedBase and the attack interval, so changing it changes walking and
        /// firing together.
        /// </summary>
        public float speedLvl1;

        //Timers
        McTimer eventTimer = new McTimer(500);
        /// <summary>
        /// Gates TickMana. Each time it passes, one regeneration step is applied.
        /// </summary>
        McTimer manaTickTimer = new McTimer(100);
        /// <summary>
        /// Throttles the aura scan over all towers instead of running it every frame.
        /// </summary>
        McTimer auraCheckTimer = new McTimer(300);
        /// <summary>
        /// Limits how often AttackTarget asks for a new path while chasing a moving mob. Update
        /// advances it on every call.
        /// </summary>
        McTimer dynampicRepathTimer = new McTimer(800);

        //Auto-build
        public float pathGridTowerRadius;

        //Rendering
        public float lastDmg;
        public float lastMana;

        //Sound
        protected SoundEffect buildingSound;
        protected SoundEffect snipeSound;

        //Commands
        public Vector3 targetLoc;
        /// <summary>
        /// Unit targeted by Snipe. While it is set, the turret block in Update does not turn
        /// towards ay. Snipe clears it as soon as the shot spawns.
        /// </summary>
        public Unit abilityTarget;
                
        //Indicator
        protected TargetIndicator targetIndicator;

        //Pathing
        public AStarGrid pathingGrid;
        /// <summary>
        /// Worker that runs RepathRunThread. Repath starts it with the target point as its
        /// argument.
        /// </summary>
        EndingThread repathBuilder;

        PassObject ReturnScrap;
        /// <summary>
        /// Receives each finished tower from the build loop in Update.
        /// </summary>
        PassObject ReturnTower;

        /// <summary>
        /// Tower currently being walked to or built. It is cleared when that tower finishes or when
        /// the construction queue is empty.
        /// </summary>
        public Tower buildTarget;

        //Improvements
        List<string> possibleUpgrades = new List<string>();
        /// <summary>
        /// Improvements taken from the save for this unit. LoadUpgrades and RemoveUpgrades edit the
        /// list, and ApplyImprovements applies every entry in it.
        /// </summary>
        public List<Improvement> improvements = new List<Improvement>();

        #endregion
        /// <summary>
        /// Set Positions
        /// </summary>
        /// <param name="p"></param>
        public Builder(Vector3 p, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNTOWER, HexGrid GRID)
            : base(Globals.content.Load<Model>("assets\\Characters\\Builder\\Builder"), p, new Vector3(1f, 1f, 1f), new Vector3(0, 0, 0), new Vector3(1.0f), DIFFICULTY, RETURNEFFECT, RETURNPROJECTILE)
        {
            #region Instantiate Variables
            moveTo = new Vector3(pos.X, pos.Y, pos.Z);
            
            //Load diffuse texture
            string graphics = "";
            string file_name = "Builder";
            string folder_name = "Builder";

            // graphicQuality 1 picks the 256 subfolder and 0 picks the 128 subfolder. Any other
            // value leaves the path at the character folder itself.
            if (Globals.graphicQuality == 1.0F)
            {
                graphics = "256\\";
            }
            else if (Globals.graphicQuality == 0.0F)
            {
                graphics = "128\\";
            }

            // The texture goes on the first effect of the first mesh, so that effect must be a
            // SkinnedEffect or the cast throws InvalidCastException.
            SkinnedEffect skinnedEffect = (SkinnedEffect)(myModel.Meshes[0]).Effects[0];
            skinnedEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Characters\\" + folder_name + "\\" + graphics + file_name + "_diffuse");
            AddAddonTex(skinnedEffect.Texture, "base");

            //Load normal texture.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Characters\\" + folder_name + "\\" + graphics + file_name + "_normal");

            //Load specular texture.
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Characters\\" + folder_name + "\\" + graphics + file_name + "_specular");

            // Talent slots 0 to 8 map in this order: acid rain, grease, bomb, snipe, speed aura,
            // damage aura, hero damage, hero speed, scrap. UpdateTalents reads the same mapping.
            acidRainTalent = GameGlobals.save.heroTalents.talents[0];
            greaseTalent = GameGlobals.save.heroTalents.talents[1];
            placeBombTalent = GameGlobals.save.heroTalents.talents[2];
            snipeTalent = GameGlobals.save.heroTalents.talents[3];
            speedAuraTalent = GameGlobals.save.heroTalents.talents[4];
            damageAuraTalent = GameGlobals.save.heroTalents.talents[5];
            heroDamageTalent = GameGlobals.save.heroTalents.talents[6];
            heroSpeedTalent = GameGlobals.save.heroTalents.talents[7];
            scrapTalent = GameGlobals.save.heroTalents.talents[8];

            switchedToTower = true;
            switchedToBomb = true;
            switchedToAcid = true;
            freeMovement = true;
            switchedToGrease = true;

            maxRot = .12f;
            // Level 3 with speed talent 2 and damage talent 1 gives 15.5 + 0.34 + 0.64 + 0.205 =
            // 16.685.
            range = 15.5f + 0.17f * (GameGlobals.save.heroLevel - 1) + 0.32f * heroSpeedTalent + .205f * heroDamageTalent;
            rangeModifier = 1f;
            // At level 1 with no damage talent this is (5.7, 8.7). The Y term multiplies 0.24 by
            // the whole parenthesised sum as written.
            damage = new Vector2(5.7f + 0.18f * (GameGlobals.save.heroLevel - 1) + 0.48f * heroDamageTalent, 8.7f + 0.24f * (GameGlobals.save.heroLevel - 1 + 0.61f * heroDamageTalent));
            damageModifier = 1f;
            baseModifier = 1f;

            // 100 at level 1, plus 1 for each level above. The builder starts full.
            baseMana = 100f + (GameGlobals.save.heroLevel - 1f);
            currentMana = baseMana;
            manaTickPercent = .0013f + .000045f * scrapTalent;

            //Rendering compare info
            lastDmg = damage.X;
            lastMana = manaTickPercent;
            hasUpdated = true;
            hasBeenDrawn = true;

            //Speeds
            speedLvl1 = 5.4f;
            // 5.4 at level 1 with no speed talent. The attack interval below is 280 × 5.4 × (1 −
            // 0.025 × heroSpeedTalent): 1512 at talent 0, and 1360 at talent 4 after the int cast
            // truncates 1360.8.
            speedBase = speedLvl1 + 0.016f * (GameGlobals.save.heroLevel - 1) + .0755f * heroSpeedTalent;

            //Attack things
            attackTimer = new McTimer((int)(280 * (speedLvl1 * (1 - .025f * heroSpeedTalent))));
            ReturnScrap = RETURNSCRAP;
            ReturnTower = RETURNTOWER;

            //Animations
            clip = skinningData.AnimationClips["Walk"];
            // The Walk clip is started directly on the player, then Standing replaces it through
            // RunClip, so the builder begins idle.
            animationPlayer.StartClip(clip);
            if (currentClipName != "Standing")
            {
                RunClip("Standing", 9999999);
                dontWalk = false;
            }
            animate = true;
            moveTo = new Vector3(pos.X, pos.Y - .01f, pos.Z);

            // Fixed costs. Each is subtracted when the ability's projectile or bomb spawns, not
            // when the action is queued.
            bombManaCost = 25;
            acidRainManaCost = 25;
            snipeManaCost = 27;
            greaseCost = 12;

            //Indicator
            targetIndicator = new TargetIndicator(new Vector3(0,0,6));

            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Misc\\BuilderGun");
            snipeSound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Misc\\SnipeShot");
            buildingSound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Misc\\TowerBuilding");

            // Only saved improvements whose objectClass matches one of these names are loaded onto
            // the builder.
            possibleUpgrades.Add("KeeperDamageImprovement");
            possibleUpgrades.Add("KeeperManaImprovement");

            float gridRadius = 0;

            // pathingGrid exists only when a grid is passed in. Repath and the tower stamping in
            // Update both use it.
            if (GRID != null)
            {
                // For hexWidth 10 this is 10 × 0.866 × 3 / 10 ≈ 2.598. Empty blocked slots below
                // get twice this radius.
                pathGridTowerRadius = GRID.hexWidth * .866f * 3f / 10f;
                // Width comes from the slot count of row 1, so the grid needs at least two rows.
                // For hexWidth 10, 12 slots and 8 rows the size is 120 by about 69.28.
                Vector2 gridWorldSize = new Vector2(GRID.rows[1].slots.Count * GRID.hexWidth, GRID.rows.Count * GRID.hexWidth * .866f);
                pathingGrid = new AStarGrid(new Vector2(-3, -3), gridWorldSize, new Vector2(gridWorldSize.X, gridWorldSize.Y));

                for (int i = 0; i < GRID.rows.Count; i++)
                {
                    for (int j = 0; j < (GRID.rows[i].slots).Count; j++)
                    {
                        // Only non-walkable slots are stamped. Each is placed at its asset's X and
                        // Y, with the slot's impassable flag passed through.
                        if (!(GRID.rows[i].slots[j].walkable))
                        {
                            // An empty blocked slot is stamped with the larger radius. A slot
                            // holding a tower uses the same radius that finished towers get in
                            // Update.
                            if (GRID.rows[i].slots[j].OccupiedBy == null)
                            {
                                gridRadius = GRID.hexWidth * .866f * 3f / 5f;
                            }
                            else
                            {
                                gridRadius = pathGridTowerRadius;
                            }

                            pathingGrid.PlaceObject(new Vector2(((Basic3d)GRID.rows[i].slots[j].asset).Pos.X, ((Basic3d)GRID.rows[i].slots[j].asset).Pos.Y), gridRadius, GRID.rows[i].slots[j].impassable);
                        }
                    }
                }

                pathingGrid.FillGaps();
                pathingGrid.FillGaps();
            }

            // Created once and reused; every Repath call restarts it with a new target.
            repathBuilder = new EndingThread(RepathRunThread, false, null);

            // Runs last, so improvements apply on top of the talent-based stats set above.
            LoadUpgrades();
            #endregion
        }
        #region Properties
        public float CurrentMana
        {
            get { return currentMana; }
            set { currentMana = value; }
        }
        public float TotalDamage
        {
            get 
            {
                // The casts bind before the multiplication, so damage (5.7, 8.7) gives Next(500,
                // 900): a value from 5.00 to 8.99 in steps of 0.01, before the modifiers are
                // applied.
                return (float)(Globals.rand.Next((int)damage.X * 100, (int)(damage.Y + 1) * 100) / 100f * damageModifier * baseModifier);
            }
        }
        public float TotalMana
        {
            get { return baseMana; }
            set { baseMana = value; }
        }
        public Vector2 DamageRange
        {
            get
            {
                // Both ends are scaled by the current modifiers. Every ability range below is
                // derived from this one.
                return damage * damageModifier * baseModifier;
            }
        }
        public Vector2 DamageVector
        {
            // Used only by UpdateTalents, which moves damage by the change in this value.
            get { return new Vector2(5.7f + 0.18f * (GameGlobals.save.heroLevel - 1) + 0.48f * heroDamageTalent, 8.7f + 0.24f * (GameGlobals.save.heroLevel - 1 + 0.61f * heroDamageTalent)); }
        }
        public Vector2 PlaceBombDamageRange
        {
            // With damage (5.7, 8.7), modifiers at 1 and talent 0, the range is (18.525, 28.275).
            // GetDamageFromRange then rolls Next(1800, 2900), giving 18.00 to 28.99.
            get { return DamageRange * (3.25f + 0.59f * placeBombTalent); }
        }
        public Vector2 RainDamageRange
        {
            // With damage (5.7, 8.7) the range is about (2.65, 4.05). A roll then uses Next(200,
            // 500), giving 2.00 to 4.99.
            get { return DamageRange / 2.15f; }
        }
        public Vector2 SnipeDamageRange
        {
            // With talent 0 and damage (5.7, 8.7) the range is (22.8, 34.8), which rolls through
            // Next(2200, 3500).
            get { return DamageRange * (4f + 0.7f * snipeTalent); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Priority each frame: a queued action comes first, then the tower queue, then idle
        /// firing. Turret turning, the attack clip, base movement, auras and the indicator follow
        /// in that order.
        /// </summary>
        public virtual void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers, List<GridObject> towerToConstruct, bool PAUSED)
        {
            dynampicRepathTimer.UpdateTimer(Globals.gameTime);

            // Mana does not regenerate while paused. Everything else below still runs.
            if (!PAUSED)
                TickMana();

            // The queue can be emptied elsewhere. When that happens, the builder stops where it is
            // and goes idle.
            if (buildTarget != null)
            {
                if (towerToConstruct.Count == 0)
                {
                    moveTo = new Vector3(pos.X, pos.Y, pos.Z);
                    buildTarget = null;
                    if (currentClipName != "Standing")
                    {
                        RunClip("Standing", 9999999);
                        dontWalk = false;
                    }
                }
            }

            attackTimer.UpdateTimer(Globals.gameTime);

            #region Actions
            if (actions.Count > 0)
            {                
                // actions[0].func must name a public method of the runtime type that takes no
                // parameters, such as AcidRain or PlaceBomb. Otherwise GetMethod returns null and
                // Invoke throws.
                System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(actions[0].func);
                methodInfo.Invoke(this, null);
                // Forces a fresh path to the current tower once the action queue empties.
                switchedToTower = true;
            }
            #region Build
            else if (towerToConstruct.Count > 0)
            {
                // Clearing ay stops targeting and turning towards mobs while the builder works on
                // towers.
                buildTarget = (Tower)towerToConstruct[0];
                ay = null;

                //Built
                if (towerToConstruct[0].AnimationPlayer.Test())
                {
                    // Finished when the tower's animation player passes its test. The tower is
                    // handed off, then stamped as impassable into pathingGrid so later paths go
                    // around it.
                    ReturnTower(towerToConstruct[0]);
                    pathingGrid.PlaceObject(new Vector2(((Basic3d)towerToConstruct[0]).Pos.X, ((Basic3d)towerToConstruct[0]).Pos.Y), pathGridTowerRadius, true);
                
                    towerToConstruct.RemoveAt(0);
                    switchedToTower = true;
                    buildTarget = null;

                    // Walks on if more towers remain. The next frame repaths, because
                    // switchedToTower is now true.
                    if (towerToConstruct.Count > 0)
                    {
                        if (currentClipName != "Walk")
                        {
                            RunClip("Walk", 9999999);
                            dontWalk = false;
                        }
                    }
                    else
                    {
                        if (currentClipName != "Standing")
                        {
                            RunClip("Standing", 9999999);
                            dontWalk = false;
                        }
                    }
                }
                //Building
                else if (bb.Intersects(((Basic3d)towerToConstruct[0]).BB))
                {
                    // Building happens while the bounding boxes overlap. The tower is updated from
                    // here with mobs and 0, and the builder turns to face it.
                    RunBuildAnimation();
                    towerToConstruct[0].Update(mobs, 0);
                    rot = Globals3d.GraduallyTurnTowards(this, ((Basic3d)towerToConstruct[0]).Pos, maxRot);
                }
                //Moving
                else
                {
                    if (currentClipName != "Walk")
                    {
                        RunClip("Walk", 9999999);
                        dontWalk = false;
                    }

                    // Path to the tower is requested only once per target. Later frames keep
                    // following pathNodes.
                    if (switchedToTower)
                    {
                        MoveTo = ((Basic3d)towerToConstruct[0]).Pos;
                        Repath(new Vector2(moveTo.X, moveTo.Y));
                        switchedToTower = false;
                    }
                }
            }
            #endregion
            else
            {
                switchedToTower = true;
                // Idle firing happens only when pos equals moveTo exactly, so the builder never
                // shoots while walking.
                if(pos == moveTo)
                    CheckAndFire(mobs);
            }
            #endregion

            #region Turret
            // Turns to face ay only when no ability target is set and ay is within range. fullRot
            // is set at once, while rot turns by at most maxRot per call.
            if (ay != null)
            {
                if (abilityTarget == null)
                {
                    #region Spin to look at Target
                    if (Globals3d.Distance3d(pos, ((Basic3d)ay).Pos) <= range)
                    {
                        fullRot = Globals.RotateTowards(new Vector2(Pos.X, Pos.Y), new Vector2(((Basic3d)ay).Pos.X, ((Basic3d)ay).Pos.Y));
                        rot = Globals3d.GraduallyTurnTowards(this, ((Basic3d)ay).Pos, maxRot);
                    }
                    #endregion
                }
            }
            #endregion

            #region Animation
            // While Attack plays, walking is suppressed. The bullet spawns on the clip's fire
            // frame, and the builder returns to Standing when the clip finishes.
            if (currentClipName == "Attack")
            {
                Animate = true;
                dontWalk = true;

                #region Fire
                if (animationPlayer.Fire())
                {
                    FireProjectile();
                }
                #endregion
                #region Remove Clip
                if (animationPlayer.Test())
                {
                    if (currentClipName != "Standing")
                    {
                        RunClip("Standing", 9999999);
                        dontWalk = false;
                    }
                }
                #endregion
            }
            #endregion

            // Runs after the action and clip logic, so the moveTo and dontWalk values set above
            // take effect this frame.
            base.Update(grid, mobs, towers);
            #region Auras
            // Checked only when an aura talent is above zero. Every entry in towers is cast to
            // Tower, so the list must hold only towers.
            if (speedAuraTalent > 0 || damageAuraTalent > 0)
            {
                auraCheckTimer.UpdateTimer(Globals.gameTime);
                if (auraCheckTimer.Test())
                {
                    for (int i = 0; i < towers.Count; i++)
                    {
                        //Check if there are any towers nearby
                        if (Globals3d.Distance3d(pos, ((Basic3d)towers[i]).Pos) <= range * 1.1f)
                        {
                            Tower checkMe = (Tower)towers[i];
                            if (damageAuraTalent > 0)
                            {
                                // A tower gets a buff only if CheckForBuff reports it missing, so
                                // repeated scans do not stack copies. At range 15.5 the aura
                                // reaches 17.05.
                                if (!checkMe.CheckForBuff("BuilderDamageBuff", true))
                                    checkMe.AddBuff(new BuilderDamageBuff(checkMe, damageAuraTalent));
                            }

                            if (speedAuraTalent > 0)
                            {
                                if (!checkMe.CheckForBuff("BuilderSpeedBuff", true))
                                    checkMe.AddBuff(new BuilderSpeedBuff(checkMe, speedAuraTalent));
                            }
                        }
                    }
                }
            }
            #endregion

            // The indicator is updated and then moved onto the current target; SetIndicator leaves
            // it in place when there is no target.
            targetIndicator.Update();
            SetIndicator();
        }
        /// <summary>
        /// Re-reads talents from the save and moves the stats by the difference. This keeps
        /// damageModifier, baseModifier and mana intact instead of rebuilding the unit.
        /// </summary>
        public virtual void UpdateTalents()
        {
            // Taken before the talents are re-read, so damage moves by the change in DamageVector
            // between the previous and new talent values.
            Vector2 vecAdd = DamageVector;

            acidRainTalent = GameGlobals.save.heroTalents.talents[0];
            greaseTalent = GameGlobals.save.heroTalents.talents[1];
            placeBombTalent = GameGlobals.save.heroTalents.talents[2];
            snipeTalent = GameGlobals.save.heroTalents.talents[3];
            speedAuraTalent = GameGlobals.save.heroTalents.talents[4];
            damageAuraTalent = GameGlobals.save.heroTalents.talents[5];
            heroDamageTalent = GameGlobals.save.heroTalents.talents[6];
            heroSpeedTalent = GameGlobals.save.heroTalents.talents[7];
            scrapTalent = GameGlobals.save.heroTalents.talents[8];

            // Difference between the new and current regen fraction, rounded to six places. Adding
            // it moves scrapTalent 2 to 0.0013 + 0.00009 = 0.00139.
            double addMe = Math.Round(.0013f + .000045f * scrapTalent - manaTickPercent, 6);

            damage += DamageVector - vecAdd;                                
            manaTickPercent += (float)addMe;
            speedBase = speedLvl1 + 0.016f * (GameGlobals.save.heroLevel - 1) + .0755f * heroSpeedTalent;
            // A new timer replaces the old one, so any progress towards the next attack is lost.
            attackTimer = new McTimer((int)(280 * (speedLvl1 * (1 - .025f * heroSpeedTalent))));
        }
        /// <summary>
        /// Queued action. It walks towards targetLoc until within range, then plays Special and
        /// fires an acid projectile at a point 8 units above the target.
        /// </summary>
        public virtual void AcidRain()
        {
            #region Move towards target
            if (currentClipName != "Special")
            {
                // Path is requested only once per cast. ResetFlags re-arms it when the action is
                // removed.
                if(switchedToAcid)
                {
                    moveTo = targetLoc;
                    Repath(new Vector2(moveTo.X, moveTo.Y));
                    switchedToAcid = false;
                }
            }
            #endregion
            #region Spin to look at Target
            rot = Globals3d.GraduallyTurnTowards(this, targetLoc, maxRot);
            #endregion
            #region When in range
            if (Globals3d.Distance3d(pos, targetLoc) <= range)
            {
                #region Run Clip
                if (currentClipName != "Special")
                {
                    // The 400 passed here matches the value the other Special casts use. dontWalk
                    // stops movement during the cast.
                    RunClip("Special", 400);
                    dontWalk = true;
                }
                #endregion
                #region Animation
                if (currentClipName == "Special")
                {
                    animate = true;
                    #region Fire
                    if (animationPlayer.Fire())
                    {
                         // Spawns at the Barrel bone's offset scaled by Scale. Damage is rolled
                         // once from RainDamageRange, and the other two arguments grow with
                         // acidRainTalent.
                         ReturnProjectile(new AcidProjectile(Pos + Vector3.Transform(Vector3.Zero, this.GetAbsoluteTransformAll("Barrel")) * Scale, GetDamageFromRange(RainDamageRange), 4f + 0.3f * acidRainTalent, 1 + acidRainTalent, ReturnEffect, new Vector3(targetLoc.X, targetLoc.Y, targetLoc.Z + 8f)));
                                                 
                        // Cost is taken only on the fire frame. CurrentMana is not compared with
                        // the cost in this method.
                        CurrentMana -= acidRainManaCost;
                    }
                    #endregion
                    #region Remove Action
                    // When the clip ends, the action is removed, the builder stands, and its move
                    // target and path are reset so it stays put.
                    if (animationPlayer.Test())
                    {
                        RemoveActions("AcidRain");
                        eventTimer.Reset();

                        if (currentClipName != "Standing")
                        {
                            RunClip("Standing", 9999999);
                            dontWalk = false;
                        }

                        moveTo = new Vector3(pos.X, pos.Y, pos.Z);
                        pathNodes.Clear();
                    }
                    #endregion                 
                }
                #endregion
            }
            else
            {
                // Out of range, it keeps walking along the path requested when the cast started.
                if (currentClipName != "Walk")
                {
                    RunClip("Walk", 9999999);
                    dontWalk = false;
                }
            }
            #endregion
        }
        /// <summary>
        /// Appends the action and calls SortActions, which does nothing in this class.
        /// </summary>
        public virtual void AddAction(UnitAction ACTION)
        {
            actions.Add(ACTION);
            SortActions();
        }
        public virtual void ApplyImprovements()
        {
            for (int i = 0; i < improvements.Count; i++)
            {
                improvements[i].Apply(this);
            }
        }
        /// <summary>
        /// Queued action for an ordered attack. It fires when the attack timer passes and ay is
        /// within range; otherwise it chases, repathing at most once per dynampicRepathTimer
        /// period.
        /// </summary>
        public virtual void AttackTarget()
        {
            if (ay != null && ((Basic3d)ay).Active)
            {
                if (currentClipName != "Attack")
                {
                    Mob checkMe = (Mob)ay;
                    if (!(checkMe.Dead))
                    {
                        //In Range
                        if (attackTimer.Test() && Globals3d.Distance3d(pos, ((Basic3d)ay).Pos) <= range)
                        {
                            if (currentClipName != "Attack")
                            {
                                RunClip("Attack", 425);
                            }

                            MoveTo = pos;
                            pathNodes.Clear();
                            attackTimer.Reset();
                        }
                        //Move towards mob
                        else if(Globals3d.Distance3d(pos, ((Basic3d)ay).Pos) > range)
                        {
                            if (currentClipName != "Walk")
                            {
                                RunClip("Walk", 9999999);
                                dontWalk = false;
                            }

                            // With no path left, moves straight at the mob's current position. The
                            // timed Repath below replaces this with a routed path.
                            if (pathNodes.Count == 0)
                            {
                                MoveTo = new Vector3(((Basic3d)ay).Pos.X, ((Basic3d)ay).Pos.Y, ((Basic3d)ay).Pos.Z);
                            }

                            if (dynampicRepathTimer.Test())
                            {
                                Repath(new Vector2(((Basic3d)ay).Pos.X, ((Basic3d)ay).Pos.Y));
                                dynampicRepathTimer.Reset();
                            }
                        }
                    }
                    else
                    {
                        // A dead target ends the command, but only outside the Attack clip so that
                        // a shot already started can finish.
                        if (currentClipName != "Attack")
                        {
                            //Get rid of target
                            ay = null;
                            RemoveActions("AttackTarget");
                            MoveTo = pos;
                            pathNodes.Clear();
                        }
                    }
                }
            }
            else
            {
                // Covers a null or inactive target the same way: the command is dropped and the
                // builder stops.
                if (currentClipName != "Attack")
                {
                    //Get rid of target
                    ay = null;
                    RemoveActions("AttackTarget");
                    MoveTo = pos;
                    pathNodes.Clear();
                }
            }
        }
        /// <summary>
        /// Drops ay if it is inactive, dead, or out of range. A target out of range is kept while
        /// the Attack clip is still playing. ay is cast to Unit, so it must be one.
        /// </summary>
        public virtual void CheckEngage()
        {
            if (ay != null)
            {
                Unit engaged = (Unit)ay;
                if (!(((Basic3d)engaged).Active) || engaged.Dead || (Globals3d.Distance3d(pos, ((Basic3d)engaged).Pos) > range && currentClipName != "Attack"))
                {
                    ay = null;
                    pathNodes.Clear();
                }
            }
        }
        /// <summary>
        /// Runs only when the attack timer passes. A call either attacks the current target or
        /// picks a new one, so an attack on a new target starts on a later call.
        /// </summary>
        public virtual void CheckAndFire(List<Mob> mobs)
        {
            if (attackTimer.Test())
            {
                CheckEngage();

                if (ay != null)
                {
                    StartAttack();
                }
                else
                {
                    FindTarget(mobs);
                }
            }
        }
        /// <summary>
        /// Chooses the living mob with the greatest TravelDist inside range × rangeModifier. With
        /// mobs at TravelDist 40 in range and 60 out of range, the 40 mob is chosen. No match sets
        /// ay to null.
        /// </summary>
        public virtual void FindTarget(List<Mob> mobs)
        {
            bool noTinker = true;
            Unit candidate = null;
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!(mobs[i].Dead))
                {
                    // The comparison is strict, so on equal TravelDist the earlier mob in the list
                    // is kept.
                    if (candidate == null || mobs[i].TravelDist > candidate.TravelDist)
                    {
                        if (Globals3d.Distance3d(pos, ((Basic3d)mobs[i]).Pos) <= range * rangeModifier)
                        {
                            noTinker = true;
                            // Tinkers are matched by full type name and skipped while their
                            // assignment is set.
                            if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Tinker")
                            {
                                Tinker tinker = (Tinker)mobs[i];
                                if (tinker.assignment != null)
                                    noTinker = false;
                            }
                            if (noTinker)
                                candidate = mobs[i];
                        }
                    }
                }
            }

            ay = candidate;
        }
        /// <summary>
        /// The bullet spawns at the Barrel bone and flies at ay with a fresh TotalDamage roll. The
        /// sound plays only when the builder is in view or alwaysDraw is set, and only if the
        /// limiter accepts it.
        /// </summary>
        public virtual void FireProjectile()
        {
            ReturnProjectile(new BuilderBullet(Pos + Vector3.Transform(Vector3.Zero, this.GetAbsoluteTransformAll("Barrel")) * Scale, new Vector3(Rot.X, Rot.Y, Rot.Z), (Unit)ay, TotalDamage, 1f, 0f, ReturnEffect));

            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                if (Globals.soundLimiter.AddSound("BuilderShot", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    sound.Play(Globals.volumeSound * .45f, 0, 0);
                }
            }
        }
        /// <summary>
        /// Same rolling scheme as TotalDamage but with no modifiers applied, because the ability
        /// ranges already include them. Next throws if the truncated X × 100 is greater than (Y +
        /// 1) × 100 after truncation.
        /// </summary>
        public virtual float GetDamageFromRange(Vector2 DAMAGERANGE)
        {
            return (float)(Globals.rand.Next((int)DAMAGERANGE.X * 100, (int)(DAMAGERANGE.Y + 1) * 100) / 100f);
        }
        /// <summary>
        /// Same walk, cast and cleanup flow as AcidRain. The projectile carries 0 damage, sizes
        /// grow with greaseTalent, the target is not raised, and it costs greaseCost.
        /// </summary>
        public virtual void Grease()
        {
            #region Move towards target
            if (currentClipName != "Special")
            {
                if (switchedToGrease)
                {
                    moveTo = targetLoc;
                    Repath(new Vector2(moveTo.X, moveTo.Y));
                    switchedToGrease = false;
                }
            }
            #endregion
            #region Spin to look at Target
            rot = Globals3d.GraduallyTurnTowards(this, targetLoc, maxRot);
            #endregion
            #region When in range
            if (Globals3d.Distance3d(pos, targetLoc) <= range)
            {
                #region Run Clip
                if (currentClipName != "Special")
                {
                    RunClip("Special", 400);
                    dontWalk = true;
                }
                #endregion
                #region Animation
                if (currentClipName == "Special")
                {
                    animate = true;
                    #region Fire
                    if (animationPlayer.Fire())
                    {
                        ReturnProjectile(new GreaseProjectile(Pos + Vector3.Transform(Vector3.Zero, this.GetAbsoluteTransformAll("Barrel")) * Scale, 0, 4f + .25f * greaseTalent, 1 + greaseTalent, ReturnEffect, new Vector3(targetLoc.X, targetLoc.Y, targetLoc.Z + 0f)));

                        CurrentMana -= greaseCost;
                    }
                    #endregion
                    #region Remove Action
                    if (animationPlayer.Test())
                    {
                        RemoveActions("Grease");
                        eventTimer.Reset();

                        if (currentClipName != "Standing")
                        {
                            RunClip("Standing", 9999999);
                            dontWalk = false;
                        }

                        moveTo = new Vector3(pos.X, pos.Y, pos.Z);
                        pathNodes.Clear();
                    }
                    #endregion                 
                }
                #endregion
            }
            else
            {
                if (currentClipName != "Walk")
                {
                    RunClip("Walk", 9999999);
                    dontWalk = false;
                }
            }
            #endregion
        }
        /// <summary>
        /// Adds each saved improvement of type "1" whose objectClass is in possibleUpgrades.
        /// Because those names are distinct, each saved entry is added at most once per call. Then
        /// every listed improvement is applied.
        /// </summary>
        public void LoadUpgrades()
        {
            //Put improvements in the model
            for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
            {
                if (GameGlobals.save.improvements[i].type == "1")
                {
                    for (int j = 0; j < possibleUpgrades.Count; j++)
                    {
                        if (GameGlobals.save.improvements[i].objectClass == possibleUpgrades[j])
                        {
                            improvements.Add(GameGlobals.save.improvements[i]);
                        }
                    }
                }
            }

            ApplyImprovements();
        }
        /// <summary>
        /// Queued plain move. It clears ay, walks, and removes itself once pos equals MoveTo
        /// exactly. This method never calls Repath.
        /// </summary>
        public virtual void MoveToLocation()
        {
            ay = null;

            if (currentClipName != "Walk")
            {
                RunClip("Walk", 9999999);
                dontWalk = false;
            }

            if (pos == MoveTo)
            {
                if (currentClipName != "Standing")
                {
                    RunClip("Standing", 9999999);
                    dontWalk = false;
                }
                
                RemoveActions("MoveToLocation");
            }
        }
        /// <summary>
        /// Queued action. It walks until the bounding box touches a 0.05-radius sphere at
        /// targetLoc, then plays Build and drops a stationary bomb 0.5 above the target once
        /// eventTimer passes.
        /// </summary>
        public virtual void PlaceBomb()
        {
            #region Setup
            if (currentClipName != "Build")
            {
                if (switchedToBomb)
                {
                    moveTo = targetLoc;
                    Repath(new Vector2(moveTo.X, moveTo.Y));
                    switchedToBomb = false;
                }
                // Recreated on every call that is not yet in Build, so the timer only starts
                // counting once the Build clip starts.
                eventTimer = new McTimer(1000);
            }
            #endregion
            //Over the mine
            rot = Globals3d.GraduallyTurnTowards(this, targetLoc, maxRot);
            if (bb.Intersects(new BoundingSphere(targetLoc, .05f)))
            {
                if (currentClipName != "Build")
                {
                    // The bomb is placed 500 timer units after the Build clip starts, because the
                    // timer is advanced only while that clip runs.
                    eventTimer = new McTimer(500);
                    RunBuildAnimation();
                }
                //Animation Complete
                if(currentClipName == "Build")
                {
                    eventTimer.UpdateTimer(Globals.gameTime);
                    if (eventTimer.Test())
                    {
                        // Damage is rolled once from PlaceBombDamageRange. The size argument is
                        // 8.5 plus 0.3 per bomb talent.
                        ReturnProjectile(new BombStationary(new Vector3(targetLoc.X, targetLoc.Y, targetLoc.Z + .5f), GetDamageFromRange(PlaceBombDamageRange), 8.5f + 0.3f * placeBombTalent, 1, ReturnEffect));
                        CurrentMana -= bombManaCost;
                        RemoveActions("PlaceBomb");
                        eventTimer.Reset();
                        if (currentClipName != "Standing")
                        {
                            RunClip("Standing", 9999999);
                            dontWalk = false;
                        }
                    }
                }
            }
            else
            {
                if (currentClipName != "Walk")
                {
                    RunClip("Walk", 9999999);
                    dontWalk = false;
                }
            }
        }
        /// <summary>
        /// Removes every queued action with this name. The i-- keeps adjacent matches from being
        /// skipped. It then re-arms the ability path guards.
        /// </summary>
        public virtual void RemoveActions(string ACTIONTYPE)
        {
            for (int i = 0; i < actions.Count; i++)
            {
                if (actions[i].func == ACTIONTYPE)
                {
                    actions.RemoveAt(i);
                    i--;
                }
            }
            ResetFlags();
        }
        /// <summary>
        /// Clears the whole queue and re-arms the ability guards. The builder keeps walking towards
        /// any move target it already has.
        /// </summary>
        public virtual void RemoveAllActions()
        {
            actions.Clear();
            ResetFlags();
        }
        /// <summary>
        /// Removes the same matching improvements LoadUpgrades added, using List.Remove, then
        /// reapplies whatever remains.
        /// </summary>
        public void RemoveUpgrades()
        {
            for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
            {
                if (GameGlobals.save.improvements[i].type == "1")
                {
                    for (int j = 0; j < possibleUpgrades.Count; j++)
                    {
                        if (GameGlobals.save.improvements[i].objectClass == possibleUpgrades[j])
                        {
                            improvements.Remove(GameGlobals.save.improvements[i]);
                        }
                    }
                }
            }

            ApplyImprovements();
        }
        /// <summary>
        /// Lets the next AcidRain, PlaceBomb or Grease call request a fresh path. switchedToTower
        /// is handled separately.
        /// </summary>
        public virtual void ResetFlags()
        {
            switchedToAcid = true;
            switchedToBomb = true;
            switchedToGrease = true;
        }
        /// <summary>
        /// Returns immediately. The route is computed on repathBuilder, and pathNodes and MoveTo
        /// are replaced when it completes, unless moveTo has left the target meanwhile.
        /// </summary>
        public virtual void Repath(Vector2 TARGET)
        {
            repathBuilder.StartThread(TARGET);
        }
        /// <summary>
        /// Builds a route from pos to the target in three phases. It steps along the straight line,
        /// splices an A* detour around each blocked stretch, then removes nodes that can be skipped
        /// in a straight line. All nodes sit at Z 0.1.
        /// </summary>
        public virtual void RepathRunThread(object TARGET)
        {
            Vector2 target = (Vector2)TARGET;
            #region Path Finding Algorithm
            List<Vector3> route = new List<Vector3>();
            route.Add(new Vector3(pos.X, pos.Y, .1f));
            route.Add(new Vector3(target.X, target.Y, .1f));

            // Step length for all straight-line probing. A smaller value finds thinner obstacles
            // but takes more steps.
            float radialMovement = .75f;
            Vector3 radialMovementVec = new Vector3(0);
            Vector3 startNodeCurrent = route[0];
            Vector3 lastAvailableVec = startNodeCurrent;
            Vector3 firstBlockedVec = startNodeCurrent;
            bool hitObject = false;
            if (1 < (route).Count)
            {
                Vector3 checkDir = (route)[1] - (route)[0];
                bool terminate = false;
                while (terminate == false)
                {
                    try
                    {
                        // The walk ends when a step lands exactly on the target's X and Y, or when
                        // RadialMovement3D throws, which ends the loop.
                        radialMovementVec = Globals3d.RadialMovement3D((route)[(route).Count - 1], startNodeCurrent, radialMovement);
                    }
                    catch
                    {
                        break;
                    }
                    startNodeCurrent += radialMovementVec;

                    #region Make sure the Current Node isn't past it's target
                    if (startNodeCurrent.X == target.X && startNodeCurrent.Y == target.Y)
                    {
                        #region This node is the target
                        // If the target point itself is blocked, the final node becomes the last
                        // clear probe point instead.
                        if (!(pathingGrid.CheckIfClear(new Vector2(startNodeCurrent.X, startNodeCurrent.Y))))
                        {
                            #region Redirect the target to the last available node if finishing target is unavailable                          
                            (route)[(route).Count - 1] = lastAvailableVec;
                            #endregion
                        }
                        break;
                        #endregion
                    }
                    #endregion
                    #region Check for blocked vectors
                    if (pathingGrid.CheckIfClear(new Vector2(startNodeCurrent.X, startNodeCurrent.Y)))
                    {
                        //Last one was blocked
                        if (hitObject)
                        {
                            //Get an extra to cover for the path finding
                            Vector3 extra = startNodeCurrent + Globals3d.RadialMovement3D((route)[(route).Count - 1], startNodeCurrent, radialMovement);
                            // After a blocked stretch, the probe takes one extra step past the
                            // obstacle if that point is on the grid. A* then runs from
                            // firstBlockedVec to this point, and the detour is inserted before the
                            // final node so successive detours stay in order.
                            if (pathingGrid.GetGridPos(new Vector2(extra.X, extra.Y)) != null)
                            {
                                startNodeCurrent = extra;
                            }

                            //Now create a path...
                            List<Vector3> pathAway = new List<Vector3>();
                            //From the last blocked...
                            if (pathingGrid.GetGridPos(new Vector2(firstBlockedVec.X, firstBlockedVec.Y)) != null)
                            {
                                //To the current position
                                pathAway = pathingGrid.GeneratePath(pathingGrid.GetGridPos(new Vector2(firstBlockedVec.X, firstBlockedVec.Y)).Value, pathingGrid.GetGridPos(new Vector2(startNodeCurrent.X, startNodeCurrent.Y)).Value, true);

                                //Add it to the path
                                if (pathAway.Count > 0)
                                {
                                    if ((route).Count > 0)
                                        (route).InsertRange((route).Count - 1, pathAway);
                                    else
                                        (route).AddRange(pathAway);
                                }
                            }
                            //Save this one
                            firstBlockedVec = startNodeCurrent;
                            lastAvailableVec = startNodeCurrent;
                        }
                        else
                        {
                            //Save this one
                            firstBlockedVec = lastAvailableVec;
                            // firstBlockedVec trails one step behind lastAvailableVec. A detour
                            // therefore starts a step back from the edge of the obstacle.
                            lastAvailableVec = startNodeCurrent;
                        }
                        hitObject = false;
                    }
                    else
                    {
                        // Blocked steps only mark the stretch. The detour is built when the probe
                        // reaches clear ground again.
                        hitObject = true;
                    }
                    #endregion
                }
            }

            if ((route).Count > 0)
            {
                //Optimize Path
                for (int i = 0; i < (route).Count; i++)
                {
                    // For each node, probe straight towards the node two ahead. If the probe
                    // arrives without touching a blocked cell, the middle node is dropped and i--
                    // retries from the same node.
                    startNodeCurrent = (route)[i];
                    lastAvailableVec = startNodeCurrent;
                    hitObject = false;

                    if (i + 2 < (route).Count)
                    {
                        while (true)
                        {
                            startNodeCurrent += Globals3d.RadialMovement3D((route)[i + 2], startNodeCurrent, radialMovement);
                            if (startNodeCurrent.X == (route)[i + 2].X && startNodeCurrent.Y == (route)[i + 2].Y)
                            {
                                (route).RemoveAt(i + 1);
                                i--;
                                break;
                            }
                            if (!(pathingGrid.CheckIfClear(new Vector2(startNodeCurrent.X, startNodeCurrent.Y))))
                            {
                                break;
                            }
                        }
                    }
                }

                #region Move!
                (route).RemoveAt(0);
                // The route always holds at least two points at this stage, because nodes are only
                // dropped while a later one remains. After removing the start, MoveTo takes the
                // first remaining node and the rest are left to be followed. Level updates the
                // builder under the same lock, and a route whose target moveTo no longer holds (the
                // builder was stopped or sent elsewhere meanwhile) is dropped.
                lock (this)
                {
                    if (moveTo.X == target.X && moveTo.Y == target.Y)
                    {
                        pathNodes.Clear();
                        pathNodes = (route);

                        MoveTo = pathNodes[0];
                        pathNodes.RemoveAt(0);
                    }
                }
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// Starts the Build clip once and freezes movement. The limited build sound is requested
        /// every frame that this method runs.
        /// </summary>
        public virtual void RunBuildAnimation()
        {
            if (currentClipName != "Build")
            {
                RunClip("Build", 9999999);
                dontWalk = true;
                MoveTo = Pos;
                pathNodes.Clear();
            }
            
            animate = true;
            if (Globals.soundLimiter.AddSoundIfNoOther("BuilderBuild", (int)buildingSound.Duration.TotalMilliseconds))
            {
                GameGlobals.soundSpawns++;
                buildingSound.Play(Globals.volumeSound * .3f, 0, 0);
            }
        }
        public virtual void SetIndicator()
        {
            if (ay != null)
            {
                try
                {
                    Mob realMob = (Mob)ay;
                    // The local pos shadows the field. The indicator sits 3 units above the mob's
                    // Hit bone, and any exception, such as ay not being a Mob, leaves it where it
                    // was.
                    Vector3 pos = realMob.Pos + Vector3.Transform(Vector3.Zero, realMob.GetAbsoluteTransformAll("Hit")) * realMob.Scale;
                    targetIndicator.Pos = new Vector3(pos.X, pos.Y, pos.Z + 3);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Fires without moving: the Special clip starts at once. The snipe shot spawns at the
        /// Barrel bone on the fire frame, and the action ends with the clip.
        /// </summary>
        public virtual void Snipe()
        {
            #region Run Clip
            if (currentClipName != "Special")
            {
                RunClip("Special", 400);
                dontWalk = true;
            }
            #endregion
            #region Spin to look at Target
            if(abilityTarget != null)
                rot = Globals3d.GraduallyTurnTowards(this, ((Basic3d)abilityTarget).Pos, maxRot);
            #endregion
            #region Animation
            if (currentClipName == "Special")
            {
                animate = true;
                #region Fire
                if (animationPlayer.Fire())
                {
                    ReturnProjectile(new SnipeProjectile(Pos + Vector3.Transform(Vector3.Zero, this.GetAbsoluteTransformAll("Barrel")) * Scale, abilityTarget, GetDamageFromRange(SnipeDamageRange), 1, ReturnEffect));

                    CurrentMana -= snipeManaCost;

                    // Cleared right after the shot spawns, which gives the turret block in Update
                    // control of rotation again.
                    abilityTarget = null;
                    if (Globals.soundLimiter.AddSoundIfNoOther("SnipeSound", (int)snipeSound.Duration.TotalMilliseconds))
                    {
                        GameGlobals.soundSpawns++;
                        snipeSound.Play(Globals.volumeSound * 1f, 0, 0);
                    }
                }
                #endregion
                #region Remove Action
                if (animationPlayer.Test())
                {
                    RemoveActions("Snipe");

                    if (currentClipName != "Standing")
                    {
                        RunClip("Standing", 9999999);
                        dontWalk = false;
                    }
                    moveTo = new Vector3(pos.X, pos.Y, pos.Z);
                }
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// Only starts the clip and resets the attack timer. The bullet itself spawns in Update on
        /// the clip's fire frame.
        /// </summary>
        public virtual void StartAttack()
        {
            if (currentClipName != "Attack")
            {
                RunClip("Attack", 425);
            }
            attackTimer.Reset();
        }
        /// <summary>
        /// Does nothing here. AddAction calls it after every add, so an override can reorder the
        /// queue.
        /// </summary>
        public virtual void SortActions()
        { }
        public virtual void TickMana()
        {
            manaTickTimer.UpdateTimer(Globals.gameTime);
            if (manaTickTimer.Test())
            {
                // Each tick adds TotalMana × manaTickPercent and clamps the result to TotalMana.
                // At 100 mana and 0.0013 that is 0.13 per tick.
                CurrentMana += TotalMana * manaTickPercent;

                if (CurrentMana >= TotalMana)
                {
                    CurrentMana = TotalMana;
                }
                manaTickTimer.Reset();
            }

        }
        /// <summary>
        /// Multiplies damageModifier by 1 + PERCENT, so repeated buffs compound rather than add.
        /// </summary>
        public virtual void WaveBuff(float PERCENT)
        {
            damageModifier *= (1 + PERCENT);
        }
        #region Draw
        /// <summary>
        /// The target indicator is drawn only while ay is a living Unit. ay must be a Unit, or the
        /// cast throws.
        /// </summary>
        public override void Draw(Texture2D SHADOWMAP)
        {
            base.Draw(SHADOWMAP);
            if (ay != null)
            {
                Unit isMob = (Unit)ay;
                if (!(isMob.Dead))
                {
                    targetIndicator.Draw(SHADOWMAP);
                }
            }
        }
        #endregion
        #endregion
    }
}
