/*
 * Moves a game unit along a chain of waypoints, keeps its combat state, and draws it with any
 * attached armor pieces. Each frame, Update turns speedBase, speedMod and the frame rate into a
 * per-frame step, merges straight runs of waypoints when asked, and ticks animation events and
 * buffs. It then steps toward moveTo and lets SetNextNode pop the next waypoint, or pull the next
 * grid segment through SetNextPath and CopyPath. pathNodes, moveTo, completedNodes and
 * distanceToFinish are state these methods keep in step; CalculatePathDistance rebuilds the
 * distance whenever the path is replaced. DoDamage feeds the target's TakeDamage, which applies
 * armor, marks death once and records score, achievements and kill counts in GameGlobals.
 */
namespace Hydraulic_Empire
{
    using Microsoft.Xna.Framework; 
    using Microsoft.Xna.Framework.Graphics; 
    using Object2d;
    using System; 
    using System.Collections.Generic;
    using Object3d;

    public class Unit : Skinned3dMap
    {
        /// <summary>
        /// While set, Update neither walks the unit nor calls the base update, so both movement and
        /// animation freeze.
        /// </summary>
        public bool netted;
        /// <summary>
        /// When set, SetNextNode does not load the next grid segment after the current path runs
        /// out.
        /// </summary>
        public bool freeMovement;
        /// <summary>
        /// Waypoints still ahead; SetNextNode pops the front entry into moveTo each time the unit
        /// reaches its current target.
        /// </summary>
        protected List<Vector3> pathNodes = new List<Vector3>();
        protected List<Vector3> tempPath = new List<Vector3>();
        public List<UnitAction> actions = new List<UnitAction>();
        protected bool changeRot;
        /// <summary>
        /// Asks the next Update to merge runs of waypoints that share one direction; the flag is
        /// cleared after one pass.
        /// </summary>
        protected bool needsPathReduction;

        protected bool isImmune;
        protected bool isStunned;
        protected bool isMob;
        protected bool dead;
        protected bool attackFlag;

        /// <summary>
        /// Blocks the walking step in Update without stopping buffs, events or animation.
        /// </summary>
        protected bool dontWalk;

        protected bool onFire;

        protected bool hasUpdated;
        protected bool flying;

        protected List<Buff> buffList = new List<Buff>();
        protected List<EventTimer> eventList = new List<EventTimer>(); 

        protected int turnCoolDown;
        protected int level;
        /// <summary>
        /// Counts grid segments already loaded; it is the index of the next segment SetNextPath
        /// copies from grid.nodes.
        /// </summary>
        protected int completedNodes;
        protected int difficulty;

        /// <summary>
        /// Per-frame step length, recomputed every live frame from speedBase and speedMod, so
        /// writes to Speed last only until the next Update.
        /// </summary>
        protected float speed; 
        protected float speedBase;
        protected float speedMod;
        protected float maxActionPoints;
        protected float travelDist;

        protected float baseHealth;
        protected float health;
        protected float healthMod;
        protected float maxHealth;
        protected float maxHealthMod;

        protected float damageMod;

        protected float strength;
        protected float stamina;
        protected float intellect;
        protected float spirit;
        protected float agility;
        protected float dexterity;

        protected float baseStrength;
        protected float baseStamina;
        protected float baseIntellect;
        protected float baseSpirit;
        protected float baseAgility;
        protected float baseDexterity; 

        protected float movement;
        protected float actionPoints;
        /// <summary>
        /// Remaining route length: the sum of the waypoint gaps plus the grid's distance beyond the
        /// loaded segments, reduced by each frame's step.
        /// </summary>
        protected float distanceToFinish;
        protected float armorValue;
        protected float turnRate;

        
        public string name;
        public string killedType;

        /// <summary>
        /// X and Y are the low and high ends of the damage roll in DoDamage, both inclusive.
        /// </summary>
        protected Vector2 damage;
        protected Vector2 turnBarDims;

        protected Vector3 moveTo;
        /// <summary>
        /// Holds the waypoint reached just before the current moveTo.
        /// </summary>
        protected Vector3 lastNode;

        public McTimer turnTimer;
        public McTimer deathTimer;
        protected List<Doodad> armor = new List<Doodad>(); 

        protected BoundingSphere bs; 

        protected Texture2D modelColor;

        protected Basic2d turnBar;
        protected Basic2d turnBarContainer; 
        /// <summary>
        /// Kept in step with unitTarget by Update and CheckTarget; clearing one clears the other.
        /// </summary>
        protected Animated3d target;
        /// <summary>
        /// The builder's name for target: Level sets Target when the player orders an attack.
        /// </summary>
        protected Animated3d ay
        {
            get { return target; }
            set { target = value; }
        }

        protected Unit unitTarget;
        protected List<ObjectTextButton> actionButtons = new List<ObjectTextButton>(); 
        protected McTimer attackTimer;
        protected Microsoft.Xna.Framework.Audio.SoundEffect sound;
        protected Microsoft.Xna.Framework.Audio.SoundEffect deathSound;

        public PassObject GearToInventory;
        public PassObject ReturnActionDel;
        public PassObject ReturnEffect;
        public PassObject ReturnProjectile;

        public Unit(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s, int DIFFICULTY, PassObject RETURNEFFECT,
            PassObject RETURNPROJECTILE) : base(model, p, d, r, s)
        {
            this.ReturnEffect = RETURNEFFECT;
            this.ReturnProjectile = RETURNPROJECTILE;
            this.difficulty = DIFFICULTY;
            this.stamina = 100;

            this.changeRot = false;
            // Unit starts with one hit point and standing still: moveTo equals pos, so the first
            // SetNextNode call takes the first waypoint.
            this.turnTimer = new McTimer(33);
            this.deathTimer = new McTimer(12000);
            this.turnCoolDown = 1500;

            this.travelDist = 0;
            this.maxActionPoints = 3;
            this.maxHealth = 1;
            this.health = maxHealth;
            this.dead = false;
            this.attackFlag = false;
            this.dontWalk = false;
            this.completedNodes = 0;
            this.distanceToFinish = 0;
            this.armorValue = 0; 
            this.animate = true; 
            this.hasUpdated = false;
            this.flying = false;

            this.turnRate = 0.12f;
            this.skinAnimations.Clear();

            this.speed = 0.3f; 
            this.speedBase = speed; 
            this.isMob = false;
            this.freeMovement = false;
            this.movement = 3;
            this.speedMod = 1; 
            this.healthMod = 1;
            this.maxHealthMod = 1;

            // Copies pos so that moveTo == pos holds, which SetNextNode and IsAtDestination test
            // as "arrived".
            moveTo = new Vector3(pos.X, pos.Y, pos.Z);
            lastNode = Vector3.Zero;
            SetBS();

        }

        #region Accessors and Mutators

        public bool AttackFlag
        {
            get { return attackFlag; }
            set { attackFlag = value; }
        }

        public bool ChangeRot
        {
            get { return changeRot; }
            set { changeRot = value; }
        }

        public bool Dead
        {
            get { return dead; }
            set { dead = value; }
        }

        public bool Flying
        {
            get { return flying; }
            set { flying = value; } 
        }

        public bool NeedsPathReduction
        {
            get { return needsPathReduction; }
            set { needsPathReduction = value; }
        }

        public bool IsStunned
        {
            // A dead unit never reports as stunned, even if the flag is still set.
            get { return isStunned && !dead; }
            set { isStunned = value; }
        }

        public bool IsImmune
        {
            get { return isImmune; }
            set { isImmune = value; }
        }

        public bool IsMob
        {
            get { return isMob; }
            set { isMob = value; }
        }

        public bool OnFire
        {
            get { return onFire; }
            set { onFire = value; }
        }

        public int CompletedNodes
        {
            get { return completedNodes; }
            set { completedNodes = value; }
        }

        public int CurrentAnimation 
        { 
            get { return currentAnimation; } 
            set { currentAnimation = value; } 
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public float ActionPoints
        {
            get { return actionPoints; }
            set { actionPoints = value; }
        }

        public float ArmorValue
        {
            get { return armorValue; }
            set { armorValue = value; }
        }

        public float DistanceToFinish
        {
            get { return distanceToFinish; }
            set { distanceToFinish = value; }
        }

        public float Health
        {
            get { return health; }
            // Caps health at maxHealth * maxHealthMod, e.g. 100 * 1.5 = 150, but sets no lower
            // bound, so negative values pass through.
            set 
            { 
                health = value;
                if (health > maxHealth * maxHealthMod)
                {
                    health = maxHealth * maxHealthMod;
                }
            }
        }

        public float HealthMod
        {
            get { return healthMod; }
            set { healthMod = value; } 
        }

        public float MaxHealth
        {
            get { return maxHealth; }
            set { maxHealth = value; }
        }

        public float MaxHealthMod
        {
            get { return maxHealthMod; }
            set { maxHealthMod = value; } 
        }

        public float SpeedBase
        {
            get { return speedBase; }
            set { speedBase = value; }
        }

        public override Vector3 Pos
        {
            get { return pos; }
            // Moving the unit also moves its bounding sphere and box, so hit tests use the new
            // position.
            set { pos = value; SetBS(); this.SetBB(); }
        }

        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public float SpeedMod
        {
            get { return speedMod; }
            set { speedMod = value; } 
        }

        public float Strength
        {
            get { return strength; }
            set { strength = value; }
        }

        public float Stamina
        {
            get { return stamina; }
            set { stamina = value; }
        }

        public float Intellect
        {
            get { return intellect; }
            set { intellect = value; }
        }

        public float Spirit
        {
            get { return spirit; }
            set { spirit = value; }
        }

        public float Agility
        {
            get { return agility; }
            set { agility = value; }
        }

        public float Dexterity
        {
            get { return dexterity; }
            set { dexterity = value; }
        }

        public float BaseStrength
        {
            get { return baseStrength; }
            set { baseStrength = value; }
        }

        public float BaseStamina
        {
            get { return baseStamina; }
            set { baseStamina = value; }
        }

        public float BaseIntellect
        {
            get { return baseIntellect; }
            set { baseIntellect = value; }
        }

        public float BaseSpirit
        {
            get { return baseSpirit; }
            set { baseSpirit = value; }
        }

        public float BaseAgility
        {
            get { return baseAgility; }
            set { baseAgility = value; }
        }

        public float BaseDexterity
        {
            get { return baseDexterity; }
            set { baseDexterity = value; }
        }

        public float Movement
        {
            get { return movement; }
            set { movement = value; }
        }

        public float TravelDist
        {
            get { return travelDist; }
            set { travelDist = value; }
        }

        public Vector2 Damage
        {
            get { return damage; }
        }

        public Vector3 MoveTo
        {
            get { return moveTo; }
            // Setting a new target also sets changeRot.
            set { changeRot = true; moveTo = value; }
        }

        public Vector3 LastNode
        {
            get { return lastNode; }
            set { lastNode = value; }
        }

        public BoundingSphere BS
        {
            get { return bs; }
            set { this.bs = value; }
        }

        public List<Buff> BuffList
        {
            get { return buffList; }
            set { buffList = value; }
        }

        public List<SkinAnimation> SkinAnimations
        {
            get { return skinAnimations; }
            set { skinAnimations = value; } 
        }

        public Animated3d Target
        {
            get { return target; }
            set { target = value; }
        }

        public Unit UnitTarget
        {
            get { return unitTarget; }
            set { unitTarget = value; }
        }

        public List<Vector3> PathNodes
        {
            get { return pathNodes; }
            set { pathNodes = value; }
        }

        public List<Doodad> Armor
        {
            get { return armor; }
            set { armor = value; }
        }

        #endregion Accessors and Mutators

        #region Methods

        /// <summary>
        /// Runs one frame. When dead, only the death timer advances; armor always updates; the base
        /// update is skipped while stunned or netted.
        /// </summary>
        public virtual void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            if (!dead)
            {
                // Turns speed into a per-frame step, e.g. 0.3 * 1 / 60 fps = 0.005 units per
                // frame, so travel speed does not depend on frame rate.
                speed = speedBase * speedMod / Globals.currentFPS;
                // Targets whose runtime type name is one of these two strings are never treated as
                // units; any other target is checked and then cast to Unit.
                if (target != null && target.GetType().ToString() != "DelenarRPG.InteractiveDoodad" && target.GetType().ToString() != "DelenarRPG.Doodad")
                {
                    CheckTarget();
                    if (target != null)
                    {
                        unitTarget = (Unit)target;
                    }
                }
                else
                {
                    unitTarget = null;
                }

                this.turnTimer.UpdateTimer(Globals.gameTime);



                // Merges straight runs: each time the XY direction between waypoints changes
                // (compared to three decimals), the corner waypoint is kept and the others are
                // dropped.
                if (this.needsPathReduction && this.pathNodes.Count > 1)
                {
                    List<Vector3> tempList = new List<Vector3>();
                    Vector2 vec = new Vector2(pathNodes[0].X - this.pos.X, pathNodes[0].Y - this.pos.Y);
                    Vector2 last = new Vector2(0, 0);

                    // Trace for (0,0),(1,0),(2,0),(2,1): the first two steps match (1,0); the
                    // third is (0,1), so (2,0) is kept, i is stepped back, and the last point is
                    // appended, giving (2,0),(2,1).
                    for (int i = 1; i < pathNodes.Count; i++)
                    {
                        vec = new Vector2(pathNodes[i].X - pathNodes[i - 1].X, pathNodes[i].Y - pathNodes[i - 1].Y);

                        if (last == Vector2.Zero)
                        {
                            last = new Vector2(vec.X, vec.Y);
                        }

                        if (Math.Round(last.X, 3) != Math.Round(vec.X, 3) || Math.Round(last.Y, 3) != Math.Round(vec.Y, 3))
                        {
                            tempList.Add(new Vector3(pathNodes[i - 1].X, pathNodes[i - 1].Y, pathNodes[i - 1].Z));

                            // Stepping i back makes the kept corner the start of the next run, so
                            // the segment after it is measured again against a fresh direction.
                            if (!(tempList.Count > 1 && tempList[tempList.Count - 1] == tempList[tempList.Count - 2]))
                            { i--; }

                            vec = Vector2.Zero;
                            last = Vector2.Zero;
                        }
                    }

                    // The final waypoint is always kept, since the loop only ever adds the node
                    // before a direction change.
                    tempList.Add(new Vector3(pathNodes[pathNodes.Count - 1].X, pathNodes[pathNodes.Count - 1].Y, pathNodes[pathNodes.Count - 1].Z));

                    pathNodes.Clear();

                    for (int i = 0; i < tempList.Count; i++)
                    {
                        pathNodes.Add(new Vector3(tempList[i].X, tempList[i].Y, tempList[i].Z));
                    }

                    // The waypoint list changed, so the remaining distance is recomputed from it.
                    CalculatePathDistance(grid);
                    needsPathReduction = false;
                }

                // Runs animation events scheduled by SetAnimation; finished ones are removed and i
                // is stepped back so the next entry is not skipped.
                for (int i = 0; i < eventList.Count; i++)
                {
                    eventList[i].Update();

                    if (eventList[i].finished)
                    {
                        eventList.RemoveAt(i);
                        i--;
                    }

                }

                if (!dontWalk && !IsStunned && !netted)
                {
                    // Walks only while not on the current target. SetNextNode and IsAtDestination
                    // test exact equality with moveTo.
                    if (this.moveTo != this.pos)
                    {
                        this.rot = Globals3d.GraduallyTurnTowards(this, this.moveTo, this.turnRate); 
                        this.pos += Globals3d.RadialMovement3D(this.moveTo, this.pos, this.speed);

                        this.currentAnimation = 0;

                        this.animate = true;

                        // Both counters change by the same per-frame step: travelDist grows and
                        // distanceToFinish shrinks.
                        this.travelDist += this.speed; 
                        this.distanceToFinish -= this.speed; 
                    }
                    else if (animate && this.currentAnimation == 0)
                    {
                        animate = false;
                    }
                }

                // Ticks every buff; a finished buff is reverted through Remove before it leaves
                // the list.
                for (int i = 0; i < buffList.Count; i++)
                {
                    buffList[i].Update();

                    if (buffList[i].done)
                    {
                        RemoveBuff(buffList[i]);
                        i--;
                    }
                }
                // Runs after movement so that a waypoint reached this frame is replaced at once.
                SetNextNode(grid);
                SetBS();

                // When the current clip has finished, playback returns to clip 0.
                if (skinAnimations.Count > 0 && skinAnimations[currentAnimation].AnimationFinished() && !dead)
                {
                    skinAnimations[0].StartAnimation(this.animationPlayer);
                    currentAnimation = 0; 
                }
            }
            else
            {
                deathTimer.UpdateTimer(Globals.gameTime); 
            }

            for (int i = 0; i < armor.Count; i++)
            {
                armor[i].Update(); 
            }

            if(!IsStunned && !netted)
                base.Update();
        }

        /// <summary>
        /// Applies the buff as soon as it is added; RemoveBuff is the matching undo, calling
        /// Remove.
        /// </summary>
        public virtual void AddBuff(Buff BUFF)
        {
            buffList.Add(BUFF);
            buffList[buffList.Count - 1].Apply(); 
        }

        /// <summary>
        /// Sums XY distances between consecutive waypoints and ignores Z: e.g. (0,0),(3,4),(3,10)
        /// gives 5 + 6 = 11, plus the grid's distance from segment completedNodes + 1.
        /// </summary>
        public void CalculatePathDistance(HexGrid grid)
        {
            distanceToFinish = 0;
            float tempDist = 0;
            for (int i = 0; i < pathNodes.Count - 1; i++)
            {
                tempDist = Globals.GetDistance(new Vector2(pathNodes[i].X, pathNodes[i].Y), new Vector2(pathNodes[i + 1].X, pathNodes[i + 1].Y));
                distanceToFinish += tempDist; 
            }
            distanceToFinish += grid.GetPathDistanceFromNode(completedNodes + 1);
        }

        /// <summary>
        /// A buff matches when its ToString equals the namespace-qualified name, which is what
        /// object.ToString returns for a class that does not override it.
        /// </summary>
        public bool CheckForBuff(string NAME)
        {
            for (int i = 0; i < buffList.Count; i++)
            {
                if (buffList[i].ToString() == "Hydraulic_Empire." + NAME)
                {
                    return true;
                }
            }

            return false; 
        }

        /// <summary>
        /// Takes the other unit's list object itself rather than a copy, unlike CopyPath, then aims
        /// at its first waypoint and recomputes the remaining distance.
        /// </summary>
        public void CopyPathFromUnit(Unit UNIT, HexGrid grid)
        {
            this.pathNodes = UNIT.PathNodes;
            this.CompletedNodes = UNIT.CompletedNodes;
            if (this.pathNodes.Count > 0)
            {
                this.MoveTo = this.pathNodes[0];
            }
            this.CalculatePathDistance(grid);
        }

        public void UpdateUI()
        {
            for (int i = 0; i < actionButtons.Count; i++)
            {
                actionButtons[i].Update(Vector2.Zero);
            }
        }

        /// <summary>
        /// Removes every buff whose name matches, using the same ToString test as CheckForBuff.
        /// </summary>
        public virtual void RemoveBuff(string NAME)
        {
            for (int i = 0; i < buffList.Count; i++)
            {
                if (buffList[i].ToString() == "Hydraulic_Empire." + NAME)
                {
                    RemoveBuff(buffList[i]);
                    i--;
                }
            }
        }

        public virtual void RemoveBuff(Buff BUFF)
        {
            BUFF.Remove();
            buffList.Remove(BUFF);
        }

        /// <summary>
        /// Acts only once the unit stands exactly on moveTo. The reached point becomes lastNode and
        /// the front waypoint becomes the new target.
        /// </summary>
        public void SetNextNode(HexGrid grid)
        {
            if (pathNodes.Count > 0 && this.moveTo == this.pos)
            {
                lastNode = new Vector3(this.MoveTo.X, this.MoveTo.Y, this.MoveTo.Z);
                MoveTo = pathNodes[0];
                pathNodes.RemoveAt(0);
                // Emptying the list loads the next grid segment, but only for ground units that
                // are not in free movement.
                if (pathNodes.Count == 0 && !Flying && !freeMovement)
                {
                    SetNextPath(grid);
                }
            }
        }

        /// <summary>
        /// E.g. with completedNodes 2, it copies grid.nodes[2].currentPath and then raises the
        /// count to 3. CopyPath computes distance before the increment, so it sees the old count.
        /// </summary>
        public void SetNextPath(HexGrid grid)
        {
            if (grid.nodes.Count > completedNodes)
            {
                CopyPath(grid.nodes[completedNodes].currentPath, grid);
                completedNodes++;
                // Keeps the achievement's waypoint count as a high-water mark, raised only by
                // ground units.
                if (GameGlobals.achievementFlags.waypointsReached <= completedNodes && !Flying)
                {
                    GameGlobals.achievementFlags.waypointsReached = completedNodes; 
                }
            }
        }

        public virtual bool IsAtDestination()
        {
            if (this.moveTo == this.pos)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Centres the sphere on the unit, with a radius of dims.X.
        /// </summary>
        public virtual void SetBS()
        {
            this.bs.Center = new Vector3(this.pos.X, this.pos.Y, this.pos.Z);
            this.bs.Radius = dims.X;
        }

        /// <summary>
        /// Overwrites the current stats with their base values, so any direct change to the current
        /// stats is lost.
        /// </summary>
        public virtual void RecalculateStats()
        {
            this.stamina = this.baseStamina;
            this.strength = this.baseStrength;
            this.intellect = baseIntellect;
            this.spirit = this.baseSpirit;
            this.agility = this.baseAgility;
            this.dexterity = this.baseDexterity;
        }

        /// <summary>
        /// Restarts the turn timer with the cooldown as its time and clears the distance walked
        /// this turn.
        /// </summary>
        public virtual void ResetTurn()
        {
            this.turnTimer.Reset();
            this.turnTimer.MSec = this.turnCoolDown;
            this.travelDist = 0; 
        }

        public virtual void CheckTarget()
        {
            // Drops a dead or immune target, but not while the attack clip plays, so an attack
            // already under way can finish.
            if ((unitTarget != null && unitTarget.Health <= 0 || unitTarget != null && unitTarget.IsImmune) && currentClipName != "Attack")
            {
                target = null;
                unitTarget = null;
            }
            
        }

        /// <summary>
        /// Deep-copies the segment's points, so later changes to the unit's path never reach the
        /// grid's list.
        /// </summary>
        public virtual void CopyPath(List<Vector3> NODES, HexGrid grid)
        {
            List<Vector3> tempList = new List<Vector3>();
            for (int i = 0; i < NODES.Count; i++)
            {
                tempList.Add(new Vector3(NODES[i].X, NODES[i].Y, NODES[i].Z));
            }

            this.pathNodes.Clear();
            this.pathNodes = tempList;
            this.CalculatePathDistance(grid);
            this.changeRot = true;
        }

        public virtual void DoDamage()
        {
            if (target != null && target.GetType().ToString() != "DelenarRPG.InteractiveDoodad")
            {
                // Random.Next excludes its upper bound, so the +1 makes Y inclusive: a (4,6) range
                // rolls 4, 5 or 6. The bounds are truncated to int first.
                float damage = Globals.rand.Next((int)this.damage.X, (int)this.damage.Y + 1);

                // Passes zero armor pierce and type 0, so these hits never add to hero score.
                unitTarget.TakeDamage(damage, 0, 0);
            }

        }

        public virtual void TakeDamage(float DAMAGE, float ARMORPIERCE, int type)
        {
            if (!isImmune)
            {
                float heroHealth = health;
                // Armor minus pierce is floored at zero, and each hit does at least 0.73: e.g. 10
                // damage, armor 4, pierce 1 deals 7, while 2 damage against armor 5 deals 0.73.
                float damage = Math.Max(0.73f, DAMAGE - Math.Max(armorValue - ARMORPIERCE, 0));
                health -= damage;

                if (type == 1)
                {
                    // Only the health the target actually had counts, so 7 damage on 3 remaining
                    // health adds 3.
                    GameGlobals.heroScore += Math.Min(heroHealth, damage);
                }

                // The !dead check makes the kill bonus and counters fire once, even if more hits
                // land after health drops to zero.
                if (health <= 0 && !dead)
                {
                    dead = true;
                    killedType = Convert.ToString(type);

                    if (type == 1)
                    {
                        // Kill bonus grows with level: level 4 gives 15 + 8 = 23.
                        GameGlobals.heroScore += 15 + level * 2;
                        GameGlobals.achievementFlags.heroKills++; 
                    }

                    // The kill tally is keyed by the unit's runtime type name, so each subclass is
                    // counted apart.
                    GameGlobals.mobsKilled.AddOrChangeItem(this.GetType().ToString(), 1);
                }
            }
        }
        


        /// <summary>
        /// Uses the same cap as the Health setter, maxHealth * maxHealthMod.
        /// </summary>
        public virtual void Heal(float DAMAGE)
        {
            health += DAMAGE;
            if (health > maxHealth * maxHealthMod)
            {
                health = maxHealth * maxHealthMod;
            }

        }

        /// <summary>
        /// Refills action points to maxActionPoints, which is 3 unless a subclass changes it.
        /// </summary>
        public void NextTurn()
        {
            actionPoints = maxActionPoints;
        }

        public Vector3 ReturnLocation()
        {
            return this.pos;
        }

        /// <summary>
        /// Restarts clip 0, the same clip Update falls back to when a clip finishes.
        /// </summary>
        public void ReturnToStanding()
        {
            this.currentAnimation = 0;
            this.skinAnimations[currentAnimation].StartAnimation(this.animationPlayer);
            this.animate = true;
            
        }

        public virtual void Repath(HexGrid grid)
        {

        }

        /// <summary>
        /// Starts the clip and, if it defines an event, queues an EventTimer at the event's
        /// location; Update ticks and removes such timers.
        /// </summary>
        public virtual void SetAnimation(int aniIndex)
        {
            this.currentAnimation = aniIndex;
            this.skinAnimations[currentAnimation].StartAnimation(this.animationPlayer);
            if (skinAnimations[currentAnimation].EventSet)
            {
                eventList.Add(new EventTimer((int)skinAnimations[currentAnimation].EventLocation, skinAnimations[currentAnimation].StartEvent));
            }
            this.animate = true;
        }

        public virtual void DrawUI()
        {
            for (int i = 0; i < actionButtons.Count; i++)
            {
                actionButtons[i].Draw(Vector2.Zero);
            }
        }

        /// <summary>
        /// Buff visuals are hidden once the unit is dead.
        /// </summary>
        public virtual void DrawBuffs(Texture2D SHADOWMAP)
        {
            if (!dead)
            {
                for (int i = 0; i < buffList.Count; i++)
                {
                    buffList[i].Draw(SHADOWMAP);
                }
            }

        }

        /// <summary>
        /// Draws attached armor pieces first, then the unit's own model.
        /// </summary>
        public override void Draw(Texture2D SHADOWMAP)
        {
            for (int i = 0; i < armor.Count; i++)
            {
                armor[i].Draw(SHADOWMAP); 
            }
            base.Draw(SHADOWMAP);
        }
        #endregion Methods
    }
}
