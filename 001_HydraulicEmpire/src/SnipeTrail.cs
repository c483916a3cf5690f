/*
 * Draws a short-lived sniper trail model that grows and fades over its 275-unit timer. Each update
 * scales the model and sets its alpha from how far the timer has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class SnipeTrail : Effect3d
    {
        /// <summary>
        /// Sets the size of the trail: it is both the growth over the life of the trail and the
        /// base size.
        /// </summary>
        private float partialScale;

        public SnipeTrail(Vector3 POS, float PARTIALSCALE) : base(Globals.content.Load<Model>("assets\\Particles\\" + "SnipeTrail"),
                                                                            POS,
                                                                            new Vector3(1f, 1f, 1f),
                                                                            new Vector3(0, 0, 0),                                                                                                                                    
                                                                            new Vector3(1f),
                                                                            new Vector3(1f, 1f, 1f))
        {
            shaderPackage = new PlainColorPackage();

            partialScale = PARTIALSCALE;
            duration = new McTimer(275);
        }//end of constructor

        public override void Update()
        { 
            base.Update(); 

            // With f = Timer / MSec, scale = f·p − 0.3 + p. The float casts prevent integer
            // division. For example, with p = 1 the scale goes from 0.7 at f = 0, through 1.2 at f
            // = 0.5, to 1.7 at f = 1.
            scale = new Vector3((((float)duration.Timer / (float)duration.MSec) * (partialScale)) - .3f + (partialScale));
            // This works out to alpha = 1.2 − 0.6·f. It starts at 1.2, reaches 0.9 halfway and
            // ends at 0.6.
            alpha = 1f - 0.2f - ((float)duration.Timer / (float)duration.MSec) * (.6f) + (.4f);

            
        }//end of update
    }//end of class
}//end of namespace
