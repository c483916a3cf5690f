/*
 * Base for timed effects on a tower: the constructor starts a timer, Update advances it with the
 * global game time and raises done once it expires, and Refresh restarts it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;


namespace Hydraulic_Empire
{
    public class TowerBuff
    {
        public bool done;
        protected float change;
        public McTimer duration;
        public Tower target;
        public TowerBuff(Tower TARGET, int DURATION)
        {
            done = false;
            target = TARGET;
            duration = new McTimer(DURATION);
        }
        public virtual void Update()
        {
            duration.UpdateTimer(Globals.gameTime);
            if (duration.Test())
            {
                done = true;
            }
        }
        /// <summary>
        /// Apply, Remove and Draw do nothing here. Subclasses override Apply and Remove to change
        /// the target and then restore it.
        /// </summary>
        public virtual void Apply()
        { }
        public virtual void Refresh()
        {
            duration.Reset();
        }
        public virtual void Remove()
        { }
        public virtual void Draw(Texture2D SHADOWMAP)
        {  }
                
    }
}
