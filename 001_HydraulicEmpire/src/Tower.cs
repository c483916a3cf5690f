/*
 * Each update, the tower drops a target that has died, gone inactive or moved out of reach. It
 * then picks a new target through a targeting method chosen by name, turns toward it, and fires
 * once the shot timer has run and its facing is close enough. Effective damage, range, shot
 * interval and armour piercing are base values multiplied by modifiers, which level-ups, upgrades,
 * saved improvements and timed buffs change. Building and upgrading are flag-driven phases that
 * suspend combat and move on when the current animation clip finishes, and subclasses override the
 * Start, Swap and Finish hooks to play their own clips. Extra model parts follow the tower's
 * position and rotation and are drawn after it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    public class Tower : GridObject
    {
        /// <summary>
        /// building and upgrading stop targeting and firing in Update; swaping marks the second
        /// half of an upgrade, after the model swap.
        /// </summary>
        public bool building;
        /// <summary>
        /// StartAttack sets shootAni; subclasses use it to drive their firing animation and clear
        /// it themselves.
        /// </summary>
        public bool shootAni;
        public bool swaping;
        public bool upgrading;
        public bool hitsAir;
        /// <summary>
        /// shutDown stops targeting, firing and animation in Update, but buffs still tick and
        /// expire.
        /// </summary>
        public bool shutDown;

        /// <summary>
        /// Active timed buffs: AddBuff applies each one as it is added, and Update removes it once
        /// it reports done.
        /// </summary>
        public List<TowerBuff> buffList = new List<TowerBuff>();
        protected float baseArmorPiercing;
        protected float armorPiercingModifier;

        protected float baseModifier;
        protected float costModifier;
        protected float damage;
        protected float damageModifier;
        /// <summary>
        /// id keys the tower's row in Towers.xml and its saved improvement tree, so subclasses must
        /// set it before calling SetPrice or LoadUpgrades.
        /// </summary>
        protected int id;
        protected int level;
        protected string material;
        public string name;
        public List<TowerUpgrade> upgrades = new List<TowerUpgrade>();
        public List<Improvement> improvements = new List<Improvement>();
        /// <summary>
        /// Class names of global improvements (saved with type "1") that LoadUpgrades accepts for
        /// every tower.
        /// </summary>
        private List<string> possibleUpgrades = new List<string>();
        protected float range;
        protected float rangeModifier;
        /// <summary>
        /// speed is the interval between shots in milliseconds, so a smaller value fires faster.
        /// </summary>
        protected float speed;
        protected float speedModifier;
        public string targetingMethod;
        public List<TowerPart> parts = new List<TowerPart>();
        protected Vector3 placedPos;
        protected McTimer shotTimer;
        /// <summary>
        /// Running total of what the tower has cost: subclasses start it at the price, and
        /// ProcessValue adds to it.
        /// </summary>
        protected float totalValue;
        public Animated2d portrait;
        public Unit target;
        public PassObject PassProjectile;
        public PassObject PassEffect;
        protected SoundEffect sound;
        /// <summary>
        /// maxRot is the most the tower turns in one update, in radians; CheckRotAndFire also
        /// accepts a facing error of two such steps.
        /// </summary>
        protected float maxRot;

        protected Billboard muzzle;

        /// <summary>
        /// Length of the attack animation, reset on every shot; subclasses replace the 100 ms
        /// default.
        /// </summary>
        public McTimer attackAniTimer;

        public Tower(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s, PassObject PASSPROJECTILE, PassObject PASSEFFECT)
            : base(model, p, d, r, s)
        {
            id = 0;
            target = null;
            maxRot = .12f;
            PassProjectile = PASSPROJECTILE;
            PassEffect = PASSEFFECT;
            animate = true;
            shootAni = false;
            level = 1;
            baseModifier = 1f;
            // These are defaults for a generic tower. A subclass that changes speed must rebuild
            // shotTimer, because the timer is created here from the 1000 ms value.
            speed = 1000;
            range = 18.5f;
            damageModifier = 1f;
            rangeModifier = 1f;
            speedModifier = 1f;
            costModifier = 1f;
            targetingMethod = "ClosestToEnd";
            baseArmorPiercing = 0f;
            armorPiercingModifier = 1f;
            totalValue = 10;
            hasUpdated = true;
            hitsAir = true;
            shutDown = false;
            attackAniTimer = new McTimer(100);
            shotTimer = new McTimer((int)speed);
            upgrading = false;
            swaping = false;
            // Towers start in the building phase, so they cannot fire until FinishBuilding clears
            // the flag.
            building = true;
            possibleUpgrades.Add("DamageImprovement");
            possibleUpgrades.Add("SpeedImprovement");
            possibleUpgrades.Add("RangeImprovement");

            name = "No Name";

            portrait = new Animated2d(
                Globals.content.Load<Texture2D>("2d/Towers/Portraits/NoPortrait"),
                new Vector2(0f, 0f),
                new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY),
                new Vector2(192, 185),
                Color.White
            );
        }

        public override Vector3 Pos
        {
            set
            {
                // Moves the tower and every part to the same point, then refreshes the bounding
                // box; parts added later stay where they were until Pos is set again.
                pos = value;
                placedPos = new Vector3(pos.X, pos.Y, pos.Z);
                for (int i = 0; i < parts.Count; i++)
                {
                    parts[i].Pos = new Vector3(pos.X, pos.Y, pos.Z);
                }
                SetBB();
            }
        }

        public virtual int Level
        {
            get { return level; }
            set { level = value; }
        }

        public float ArmorPiercingModifier
        {
            get { return armorPiercingModifier; }
            set { armorPiercingModifier = value; }
        }

        public float ArmorPierce
        {
            // Reads base times modifier but writes only the base, so a value reads back
            // differently once the modifier is not 1: a base of 3.25 with modifier 2 reads 6.5.
            get { return baseArmorPiercing * armorPiercingModifier; }
            set { baseArmorPiercing = value; }
        }

        public float CostModifier
        {
            get { return costModifier; }
            set { costModifier = value; }
        }

        public float DamageModifier
        {
            get { return damageModifier; }
            set { damageModifier = value; }
        }

        public override int Price
        {
            // The cost modifier cannot push the price below 88% before flooring: price 100 with
            // costModifier .8 gives 88, and with 1.1 gives 110.
            get { return (int)Math.Floor(price * Math.Max(.88f, costModifier)); }
        }

        public float Range
        {
            // As with ArmorPierce, the setter replaces the base and the getter applies
            // rangeModifier.
            get { return range * rangeModifier; }
            set { range = value; }
        }

        public float RangeModifier
        {
            get { return rangeModifier; }
            set { rangeModifier = value; }
        }

        public float Speed
        {
            // Effective shot interval in milliseconds; a speedModifier below 1 shortens it.
            get { return speed * speedModifier; }
            set { speed = value; }
        }

        public float SpeedModifier
        {
            get { return speedModifier; }
            set { speedModifier = value; }
        }

        public float TotalDamage
        {
            // Example: damage 8.65, damageModifier 1 and baseModifier 1.8 after one level-up give
            // 15.57.
            get { return damage * damageModifier * baseModifier; }
        }

        public float TotalValue
        {
            get { return totalValue; }
            set { totalValue = value; }
        }

        public override void Update(List<Mob> mobs, int paused)
        {
            if (!shutDown)
            {
                // Combat runs only outside the build and upgrade phases and while paused is not 1.
                // A stale target is dropped before the search, so a replacement can be found in
                // the same update.
                if (!building && !upgrading && paused != 1)
                {
                    attackAniTimer.UpdateTimer(Globals.gameTime);
                    if (target != null)
                    {
                        CheckEngage();
                    }
                    if (target == null)
                    {
                        FindTarget(mobs);
                    }
                    // The shot timer ticks even with no target, so a tower that has been waiting
                    // can fire as soon as it turns onto a new one.
                    shotTimer.UpdateTimer(Globals.gameTime);
                    if (target != null)
                    {
                        RotateTower();
                        CheckRotAndFire(mobs);
                    }
                }
                // An upgrade is two clip runs. When the first Upgrade clip ends,
                // SwapModelOnUpgrade sets swaping; when the clip started there ends, FinishUpgrade
                // closes the phase. The base hooks only flip flags, so subclasses supply the
                // clips.
                if (upgrading)
                {
                    if (!swaping && currentClipName == "Upgrade" && animationPlayer.Test())
                    {
                        SwapModelOnUpgrade();
                    }
                    else if (swaping && currentClipName == "Upgrade" && animationPlayer.Test())
                    {
                        FinishUpgrade();
                    }
                }
                else if (building)
                {
                    // The build phase ends when the running build clip reports finished.
                    if (animationPlayer.Test())
                    {
                        FinishBuilding();
                    }
                }
                // During build and upgrade, animation and parts keep updating even while paused;
                // otherwise they update only when paused is not 1.
                if (building || upgrading || paused != 1)
                {
                    TurningAnimation();
                    for (int i = 0; i < parts.Count; i++)
                    {
                        parts[i].Update(pos, rot);
                    }
                    base.Update();
                }
                
            }
            // Buffs tick even when the tower is shut down, and a buff that reports done is removed
            // inside this loop.
            for (int i = 0; i < buffList.Count; i++)
            {
                buffList[i].Update();
                if (buffList[i].done)
                {
                    RemoveBuff(buffList[i]);
                    i--;
                }
            }
        }

        /// <summary>
        /// Nothing here stops two buffs of the same type; CheckForBuff with REFRESH lets a caller
        /// refresh an existing one instead.
        /// </summary>
        public virtual void AddBuff(TowerBuff BUFF)
        {
            buffList.Add(BUFF);
            buffList[buffList.Count - 1].Apply();
        }

        public virtual void ApplyImprovements()
        {
            for (int i = 0; i < improvements.Count; i++)
            {
                improvements[i].Apply(this);
            }
        }

        public virtual void CheckRotAndFire(List<Mob> mobs)
        {
            // Fires once the shot timer has run and the facing is within two turn steps of
            // fullRot. The second test shifts fullRot by 2π so a bearing across the zero angle
            // still counts: fullRot 6.2 and rot.Z -0.05 differ by about .03 after the shift.
            if (shotTimer.Test() && (Math.Abs(fullRot - rot.Z) < maxRot * 2 || Math.Abs((fullRot) - (Math.PI * 2) - rot.Z) < maxRot * 2))
            {
                StartAttack(mobs);
            }
        }

        public virtual void CheckEngage()
        {
            // Requires a non-null target; Update calls this only when one is set.
            if (!target.Active || target.Dead || Globals3d.Distance3d(pos, target.Pos) > range * rangeModifier)
            {
                target = null;
            }
        }

        public bool CheckForBuff(string NAME, bool REFRESH)
        {
            for (int i = 0; i < buffList.Count; i++)
            {
                // Matches on the namespace-qualified ToString text, so NAME is the bare class name
                // and REFRESH renews the first match found.
                if (buffList[i].ToString() == "Hydraulic_Empire." + NAME)
                {
                    if (REFRESH)
                    {
                        buffList[i].Refresh();
                    }
                    return true;
                }
            }
            return false;
        }

        public virtual void FindTarget(List<Mob> mobs)
        {
            // targetingMethod must name a public method "Targeting" + name that takes the mob
            // list; "HighestHealth" resolves to TargetingHighestHealth. With no such method,
            // methodRef is null and Invoke throws.
            MethodInfo methodRef = GetType().GetMethod("Targeting" + targetingMethod);
            object[] arguments = { mobs };
            methodRef.Invoke(this, arguments);
        }

        public virtual void FinishBuilding()
        {
            building = false;
        }

        public virtual void FinishUpgrade()
        {
            upgrading = false;
        }

        public virtual void FireProjectile(List<Mob> mobs)
        {
            // The base shot deals damage directly with no projectile; subclasses replace it to
            // launch one.
            target.TakeDamage(TotalDamage, ArmorPierce, 0);
        }

        public void LoadUpgrades()
        {
            // Type "1" entries are global and are taken when their objectClass is in
            // possibleUpgrades. A type "2" entry whose towerId equals this tower's id is the root
            // of a tree, and its type "3" descendants are gathered by following parent links; the
            // root itself is not added.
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
                else if (GameGlobals.save.improvements[i].type == "2" && GameGlobals.save.improvements[i].towerId == Convert.ToString(id))
                {
                    List<string> strings = new List<string>();
                    // strings is both the queue of ids still to visit and the set of ids already
                    // seen, so each id is expanded once. Because it grows while the loop runs, the
                    // walk reaches every depth: for root A, child B and grandchild C it becomes A,
                    // then A,B, then A,B,C, collecting B and then C.
                    strings.Add(GameGlobals.save.improvements[i].id);

                    for (int j = 0; j < strings.Count; j++)
                    {
                        string id = strings[j];
                        for (int k = 0; k < GameGlobals.save.improvements.Count; k++)
                        {
                            if (GameGlobals.save.improvements[k].type == "3" && GameGlobals.save.improvements[k].parent == id)
                            {
                                improvements.Add(GameGlobals.save.improvements[k]);
                                bool add = true;
                                for (int l = 0; l < strings.Count; l++)
                                {
                                    if (strings[l] == GameGlobals.save.improvements[k].id)
                                    {
                                        add = false;
                                    }
                                }
                                if (add)
                                {
                                    strings.Add(GameGlobals.save.improvements[k].id);
                                }
                            }
                        }
                    }
                }
            }
            // Entries are appended, not replaced, so each call adds and applies the saved set
            // again.
            ApplyImprovements();
        }

        public virtual void ProcessUpgrade(TowerUpgrade UPGRADE)
        {
            // level rises first, so the level-up formula below sees the new level.
            level++;
            if (UPGRADE == null)
            {
                // Integer division: levels 2 to 4 multiply by 1.8 and level 5 by 2.8, compounding,
                // so baseModifier goes 1 to 1.8 at level 2 and 3.24 at level 3.
                baseModifier *= 1.8f + (level / 5) * 1f;
                // Shortens the shot interval by 12%, so 1550 ms becomes 1364 ms.
                speedModifier *= 0.88f;
                rangeModifier *= 1.15f;
                armorPiercingModifier *= 2f;
                StartUpgrading();
            }
            else
            {
                // Improvements are lifted before the upgrade applies and put back afterwards, so
                // they go on top of the upgraded state.
                RemoveImprovements();
                upgrades.Add(UPGRADE);
                upgrades[upgrades.Count - 1].Apply(this);
                ApplyImprovements();
            }
            // Reaching level 6 by either path unlocks the MAX_TOWER Steam achievement.
            if (level == 6)
            {
                GameGlobals.steamManager.SetAchievement("MAX_TOWER");
            }
        }

        public void ProcessValue(float COST)
        {
            // Adds money spent, such as an upgrade cost, to TotalValue.
            TotalValue += COST;
        }

        public virtual void RemoveBuff(TowerBuff BUFF)
        {
            // The buff's effect is reversed before it leaves the list.
            BUFF.Remove();
            buffList.Remove(BUFF);
        }

        public virtual void RemoveImprovements()
        {
            // Reverses each improvement's effect but keeps the list, so ApplyImprovements can put
            // them back.
            for (int i = 0; i < improvements.Count; i++)
            {
                improvements[i].Remove(this);
            }
        }

        public virtual void RotateTower()
        {
            // fullRot is the exact bearing to the target, while rot turns at most maxRot toward it
            // each update; CheckRotAndFire compares the two.
            fullRot = Globals.RotateTowards(new Vector2(this.Pos.X, this.Pos.Y), new Vector2(target.Pos.X, target.Pos.Y));
            rot = Globals3d.GraduallyTurnTowards(this, target.Pos, maxRot);
        }

        /// <summary>
        /// Same turn toward an explicitly given unit instead of target.
        /// </summary>
        public virtual void RotateTower(Unit TARGET)
        {
            fullRot = Globals.RotateTowards(new Vector2(this.Pos.X, this.Pos.Y), new Vector2(TARGET.Pos.X, TARGET.Pos.Y));
            rot = Globals3d.GraduallyTurnTowards(this, TARGET.Pos, maxRot);
        }

        public virtual void SetPrice()
        {
            // Reads basePrice from the Towers.xml entry whose id attribute matches this tower,
            // parsed with the game's culture; with no matching entry, price stays unchanged.
            XDocument xml = GameGlobals.save.GetFile("XML/Towers.xml");
            List<XElement> bullets = xml.Descendants("Tower")
                          .Where(t => t.Attribute("id").Value == Convert.ToString(id))
                          .ToList<XElement>();
            if (bullets.Count > 0)
            {
                price = Convert.ToInt32(bullets[0].Element("basePrice").Value, Globals.culture);
            }
        }

        public virtual void StartAttack(List<Mob> mobs)
        {
            // The animation timer uses speed divided by speedModifier and the shot timer uses
            // Speed: speed 1000 with modifier .88 gives 1136 ms and 880 ms.
            attackAniTimer.Reset((int)(speed * (1f / speedModifier)));
            shootAni = true;
            FireProjectile(mobs);
            shotTimer.Reset((int)Speed);
        }

        public virtual void StartBuilding()
        {
            building = true;
        }

        public virtual void StartUpgrading()
        {
            upgrading = true;
        }

        public virtual void SwapModelOnUpgrade()
        {
            swaping = true;
        }

        /// <summary>
        /// Extra per-mob filter for subclasses; the base accepts every mob.
        /// </summary>
        public virtual bool TargetHelper(Mob MOB)
        {
            return true;
        }

        /// <summary>
        /// Picks the living mob within modified range that has the greatest TravelDist, skipping
        /// mobs whose assignment is set. The comparison is strict, so ties keep the earlier mob;
        /// with no match, target becomes null.
        /// </summary>
        public virtual void TargetingClosestToEnd(List<Mob> mobs)
        {
            bool top;
            Unit targetTemp = null;
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].Dead && (targetTemp == null || mobs[i].TravelDist > targetTemp.TravelDist) && Globals3d.Distance3d(pos, mobs[i].Pos) <= range * rangeModifier && TargetHelper(mobs[i]))
                {
                    top = true;
                    if (mobs[i].assignment != null)
                    {
                        top = false;
                    }
                    if (top)
                    {
                        targetTemp = mobs[i];
                    }
                }
            }
            target = targetTemp;
        }

        /// <summary>
        /// Same scan as TargetingClosestToEnd, but keeps the smallest TravelDist.
        /// </summary>
        public virtual void TargetingFarthestFromEnd(List<Mob> mobs)
        {
            bool top;
            Unit targetTemp = null;
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].Dead && (targetTemp == null || mobs[i].TravelDist < targetTemp.TravelDist) && Globals3d.Distance3d(pos, mobs[i].Pos) <= range * rangeModifier && TargetHelper(mobs[i]))
                {
                    top = true;
                    if (mobs[i].assignment != null)
                    {
                        top = false;
                    }
                    if (top)
                    {
                        targetTemp = mobs[i];
                    }
                }
            }
            target = targetTemp;
        }

        /// <summary>
        /// Same scan, keeping the lowest Health.
        /// </summary>
        public virtual void TargetingLowestHealth(List<Mob> mobs)
        {
            bool top;
            Unit targetTemp = null;
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].Dead && (targetTemp == null || mobs[i].Health < targetTemp.Health) && Globals3d.Distance3d(pos, mobs[i].Pos) <= range * rangeModifier && TargetHelper(mobs[i]))
                {
                    top = true;
                    if (mobs[i].assignment != null)
                    {
                        top = false;
                    }
                    if (top)
                    {
                        targetTemp = mobs[i];
                    }
                }
            }
            target = targetTemp;
        }

        /// <summary>
        /// Same scan, keeping the highest Health.
        /// </summary>
        public virtual void TargetingHighestHealth(List<Mob> mobs)
        {
            bool top;
            Unit targetTemp = null;
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].Dead && (targetTemp == null || mobs[i].Health > targetTemp.Health) && Globals3d.Distance3d(pos, mobs[i].Pos) <= range * rangeModifier && TargetHelper(mobs[i]))
                {
                    top = true;
                    if (mobs[i].assignment != null)
                    {
                        top = false;
                    }
                    if (top)
                    {
                        targetTemp = mobs[i];
                    }
                }
            }
            target = targetTemp;
        }

        /// <summary>
        /// Same scan, keeping the lowest Speed.
        /// </summary>
        public virtual void TargetingSlowest(List<Mob> mobs)
        {
            bool top;
            Unit targetTemp = null;
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].Dead && (targetTemp == null || mobs[i].Speed < targetTemp.Speed) && Globals3d.Distance3d(pos, mobs[i].Pos) <= range * rangeModifier && TargetHelper(mobs[i]))
                {
                    top = true;
                    if (mobs[i].assignment != null)
                    {
                        top = false;
                    }
                    if (top)
                    {
                        targetTemp = mobs[i];
                    }
                }
            }
            target = targetTemp;
        }

        /// <summary>
        /// Same scan, keeping the highest Speed.
        /// </summary>
        public virtual void TargetingFastest(List<Mob> mobs)
        {
            bool top;
            Unit targetTemp = null;
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].Dead && (targetTemp == null || mobs[i].Speed > targetTemp.Speed) && Globals3d.Distance3d(pos, mobs[i].Pos) <= range * rangeModifier && TargetHelper(mobs[i]))
                {
                    top = true;
                    if (mobs[i].assignment != null)
                    {
                        top = false;
                    }
                    if (top)
                    {
                        targetTemp = mobs[i];
                    }
                }
            }
            target = targetTemp;
        }

        /// <summary>
        /// Only flying mobs pass the filter, ranked by TravelDist; when none qualifies, the tower
        /// falls back to TargetingClosestToEnd over all mobs.
        /// </summary>
        public virtual void TargetingFlyingFirst(List<Mob> mobs)
        {
            bool top;
            Unit targetTemp = null;
            Mob flying = null;
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].Dead && (targetTemp == null || mobs[i].TravelDist > targetTemp.TravelDist) && mobs[i].Flying && Globals3d.Distance3d(pos, mobs[i].Pos) <= range * rangeModifier && TargetHelper(mobs[i]))
                {
                    top = true;
                    if (mobs[i].assignment != null)
                    {
                        top = false;
                    }
                    if (top)
                    {
                        targetTemp = mobs[i];
                        if (mobs[i].Flying)
                        {
                            flying = mobs[i];
                        }
                    }
                }
            }
            if (flying != null)
            {
                target = flying;
            }
            else
            {
                TargetingClosestToEnd(mobs);
            }

        }

        public virtual void TurningAnimation()
        {
            if (target != null && parts.Count > 0)
            {
                // parts[1] plays at the ratio of totalRot to maxRot and stops when there is no
                // target, except during an upgrade. Any non-empty parts list therefore needs at
                // least two entries.
                parts[1].AnimationSpeed = Math.Abs(totalRot / maxRot);
                parts[1].Animate = true;
            }
            else if (!upgrading && parts.Count > 0)
            {
                parts[1].Animate = false;
            }
        }

        public override void DrawShadowMap()
        {
            // Parts cast shadows along with the body.
            base.DrawShadowMap();
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].DrawShadowMap();
            }
        }

        public override void DrawBuffs(Texture2D SHADOWMAP)
        {
            // Each buff draws itself with the same shadow map.
            for (int i = 0; i < buffList.Count; i++)
            {
                buffList[i].Draw(SHADOWMAP);
            }
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            // Parts are drawn after the body, with the same shadow map.
            base.Draw(SHADOWMAP);
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Draw(SHADOWMAP);
            }
        }
    }
}
