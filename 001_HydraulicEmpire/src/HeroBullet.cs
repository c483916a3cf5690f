/*
 * A hero's bullet: the constructor loads the BulletPhil model, stores damage and an armor-pierce
 * value, copies its start position and sets speed to 0.95. On hit it damages only its target, and
 * ReturnEffect is left empty.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
	internal class HeroBullet : Projectile
	{        
        float armorPierce;
        Vector3 startPos;
        float range = 10.0f;
        public HeroBullet(Vector3 POS, Vector3 ROT, Unit TARGET, float DAMAGE, float LEVEL, float ARMORPIERCE,
            PassObject RETURNEFFECT) : base(Globals.content.Load<Model>("assets\\Misc\\BulletPhil"), POS, new Vector3(3f, 3f, 3f), new Vector3(0, 0, 0), 1f, LEVEL, TARGET, RETURNEFFECT)
        {
            damage = DAMAGE;
            armorPierce = ARMORPIERCE;
            startPos = new Vector3(POS.X, POS.Y, POS.Z);
            speed = 0.95f;
        }//end constructor

        public override void DoDamage(List<Mob> mobs)
        {
            // Ignores the mobs list and damages only the assigned target, passing armorPierce
            // through.
            target.TakeDamage(damage, armorPierce, 1);
        }//end function

        public override void ProcessMovement()
        {
            base.ProcessMovement();
        }//end function

        /// <summary>
        /// The empty override keeps the base ReturnEffect from running.
        /// </summary>
        public override void ReturnEffect()
        {            
        }//end function
    }
}
