/*
 * Holds one unit action as a function name string paired with an integer priority.
 */
using Microsoft.Xna.Framework;

namespace Hydraulic_Empire
{
    public class UnitAction
    {
        public int priority;
        public string func;

        public UnitAction(string FUNC, int PRIORITY)            
        {
            priority = PRIORITY;
            func = FUNC;
        }
    }//end class
}
