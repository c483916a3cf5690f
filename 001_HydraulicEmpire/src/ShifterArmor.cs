/*
 * Animates a set of armor pieces flying from a Shifter onto a target unit, then hands them over to
 * that unit. The constructor creates every piece at the Shifter's position and rotation, each tied
 * to one of the target's bones. Update runs two timed phases: for 400 ms each piece gets
 * ExpandArmor every call, then the start positions are captured once and the pieces travel to
 * their bones over 500 ms. A smoke cloud is sent along the way. On arrival the pieces join
 * target.Armor, a ShifterGruntBuff is added and done is set. Draw renders only the pieces.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class ShifterArmor:Projectile
    {
        /// <summary>
        /// Travel is only advanced after expandTimer has fired, so the two phases run back to back.
        /// </summary>
        public McTimer travelTimer = new McTimer(500);
        /// <summary>
        /// This is the length of the expansion phase; until it fires, Update only calls ExpandArmor
        /// on the pieces.
        /// </summary>
        public McTimer expandTimer = new McTimer(400);

        /// <summary>
        /// Holds the position of each piece at the moment travel begins, indexed in step with
        /// armor; it is filled once, guarded by setStarts.
        /// </summary>
        List<Vector3> starts = new List<Vector3>();
        List<Armor> armor = new List<Armor>();
        /// <summary>
        /// setStarts guards the one-time capture of starts, and sentSmokeCloud limits the smoke
        /// cloud to a single emission.
        /// </summary>
        public bool setStarts, sentSmokeCloud;

        public ShifterArmor(Vector3 POS, Unit TARGET, float DAMAGE, float LEVEL, PassObject RETURNEFFECT, Shifter START) :
            base(Globals.content.Load<Model>("assets\\Particles\\Fire"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), 0.8f, LEVEL, TARGET, RETURNEFFECT)
        {
            damage = DAMAGE;
            at = new Vector3(POS.X, POS.Y, POS.Z);
            // Dividing by the current frame rate gives a per-frame step; at 60 FPS it is 0.325.
            speed = 19.5f / Globals.currentFPS;

            setStarts = false;
            sentSmokeCloud = false;

            // Every piece starts at the Shifter's position and rotation and is tied to TARGET plus
            // a bone name; the head is the only piece on the Head bone.
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\Head"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "Head", new Vector3(0, 0, 0.1f)));
            
            // These pieces are on the UpperBack bone. Their last vector is mirrored in X by side,
            // e.g. -0.075 for the right shoulder plate against 0.075 for the left.
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\SoulderRight"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(-0.07f, 0, 0.07f)));
            
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\ShoulderLeft"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(0.075f, 0, 0.075f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\ShoulderPlateLeft"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(0.075f, 0, 0.075f)));
            
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\ShoulderPlateRight"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(-0.075f, 0, 0.075f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\BackPlate"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(-0.075f, 0, 0.075f)));

            // The five exhaust pipes share UpperBack, with last vectors stepping down from 0.048
            // to 0.044 in Z.
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\ExhaustPipeFarLeft"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(0.021f, 0, 0.048f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\ExhaustPipeLeft"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(0.021f, 0, 0.047f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\ExhaustPipeMiddle"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(0.018f, 0, 0.046f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\ExhaustPipeRight"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(-0.018f, 0, 0.045f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\ExhaustPipeFarRight"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(-0.015f, 0, 0.044f)));

            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\ChestFront"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "UpperBack", new Vector3(0.015f, 0, 0.043f)));

            // The right arm and rib pieces follow RightElbow, their last vector stepping from
            // -0.058 to -0.05 in X and from 0.058 to 0.05 in Z.
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\UpperArmRight"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "RightElbow", new Vector3(-0.058f, 0, 0.058f)));

            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\RightRibTop"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "RightElbow", new Vector3(-0.056f, 0, 0.056f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\RightRibMiddle"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "RightElbow", new Vector3(-0.054f, 0, 0.054f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\RightRibBottom"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "RightElbow", new Vector3(-0.052f, 0, 0.052f)));

            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\LowerArmOuterRight"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "RightElbow", new Vector3(-0.05f, 0, 0.05f)));

            // The left side repeats the right-side set on LeftElbow with positive X values.
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\UpperArmLeft"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "LeftElbow", new Vector3(0.058f, 0, 0.058f)));

            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\LeftRibTop"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "LeftElbow", new Vector3(0.056f, 0, 0.056f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\LeftRibMiddle"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "LeftElbow", new Vector3(0.054f, 0, 0.054f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\LeftRibBottom"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "LeftElbow", new Vector3(0.052f, 0, 0.052f)));

            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\LowerArmOuterLeft"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "LeftElbow", new Vector3(0.05f, 0, 0.05f)));
            // The hip pieces use LeftHip and RightHip with the same 0.05 magnitude, signed by
            // side.
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\LowerArmOuterLeft"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "LeftHip", new Vector3(0.05f, 0, 0.05f)));

            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\RightLowerArmInner"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "RightHip", new Vector3(-0.05f, 0, 0.05f)));

            // The four Finger models go to the knee bones, two per side, and are the only pieces
            // with a nonzero middle component (-0.01).
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\Finger4"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "LeftKnee", new Vector3(0.05f, -0.01f, 0.05f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\Finger3"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "LeftKnee", new Vector3(0.05f, -0.01f, 0.05f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\Finger2"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "RightKnee", new Vector3(-0.05f, -0.01f, 0.05f)));
            armor.Add(new Armor(Globals.content.Load<Model>("assets\\Bots\\Shifter\\Armor\\Finger1"), new Vector3(START.Pos.X, START.Pos.Y, START.Pos.Z), new Vector3(1, 1, 1), new Vector3(START.Rot.X, START.Rot.Y, START.Rot.Z), new Vector3(1, 1, 1), TARGET, "RightKnee", new Vector3(-0.05f, -0.01f, 0.05f)));

            // starts must be empty here so that the capture in Update lines up index by index with
            // armor.
            starts.Clear();

            for (int i = 0; i < armor.Count;i++ )
            {
                // AlwaysDraw is set on every piece before any movement begins.
                armor[i].AlwaysDraw = true;
            }
        }

        public override void Update( List<Mob> mobs)
        {
            expandTimer.UpdateTimer(Globals.gameTime);
            // The phase is chosen by expandTimer.Test on each call; until it passes, only the
            // expansion branch below runs.
            if (expandTimer.Test())
            {
                // The capture happens on the first call after expansion, so starts holds each
                // piece's post-expansion position rather than the Shifter's position.
                if (!setStarts)
                {
                    for (int i = 0; i < armor.Count;i++ )
                    {
                        starts.Add(armor[i].Pos);
                    }
                    setStarts = true;
                }

                // travelTimer is only advanced here, so travel time counts from the end of the
                // expansion phase.
                travelTimer.UpdateTimer(Globals.gameTime);

                for (int i = 0; i < armor.Count;i++ )
                {
                    // The destination is the origin of the piece's bone in the target's absolute
                    // bone transform, scaled by target.Scale and added to target.Pos. It is
                    // recomputed every call, so it follows the target.
                    Vector3 targetPos = target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll(armor[i].boneTarget)) * target.Scale;
                    // The distance argument is the elapsed fraction of the full start-to-bone
                    // distance, e.g. 250 of 500 ms over a distance of 4 gives 2, added to the
                    // fixed start.
                    armor[i].Pos = starts[i] + Globals3d.RadialMovement3D(targetPos, starts[i],
                                                                ((float)travelTimer.Timer / (float)travelTimer.MSec) * Globals3d.Distance3d(starts[i], targetPos));
                }

                // On arrival each piece is marked onTarget and added to the target's own Armor
                // list. A ShifterGruntBuff with value 1 is then added and done is set.
                if (travelTimer.Test())
                {
                    for (int i = 0; i < armor.Count; i++)
                    {
                        armor[i].onTarget = true;
                        target.Armor.Add(armor[i]);
                    }
                    target.AddBuff(new ShifterGruntBuff(target, 1f));
                    done = true;
                }

                // The smoke is sent once, after travel passes 80% of its time (400 of 500 ms). It
                // appears 1 unit below the target in Y and 1.5 above in Z, through the same
                // PassEffect callback.
                if (!sentSmokeCloud && travelTimer.Timer > travelTimer.MSec * .8f)
                {
                    sentSmokeCloud = true;
                    PassEffect(new SmokeCloud(new Vector3(target.Pos.X, target.Pos.Y - 1f, target.Pos.Z + 1.5f), PassEffect));
                }
            }
            else
            {
                // ExpandArmor(1.4f) is called on every piece once per update, so the number of
                // calls depends on how many updates fit in 400 ms.
                for (int i = 0; i < armor.Count; i++)
                {
                    armor[i].ExpandArmor(1.4f);
                }
            }
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            // Only the pieces are drawn; the Fire model given to the base constructor is not drawn
            // here.
            for (int i = 0; i < armor.Count; i++)
            {
                armor[i].Draw(SHADOWMAP);
            }
        }
    }
}
