using System;
using Microsoft.Xna.Framework;
using System.Threading;

namespace Object2d
{
    /// <summary>
    /// Allows a thread to be launched and ended in any specified number of ways.
    /// </summary>
    public class EndingThread
    {
        // Members -------------------
        private Thread thread;
        protected bool done;
        private Object item;
        public PassObject threadFunc;
        // Members -------------------

        // Constructors ---------------------
        /// <summary>
        /// Takes in a PassObject which is the function the thread will call when it starts.
        /// </summary>
        /// <param name="THREADFUNC">The function that the thread will call when it starts</param>
        /// <param name="run">Determines if the thread should start by default or not</param>
        /// <param name="ITEM">The information that gets passed to the thread function</param>
        public EndingThread(PassObject THREADFUNC, bool run, Object ITEM = null)
        {
            threadFunc = THREADFUNC;
            this.item = ITEM;
            if(run == true){
                done = false;
                thread = new Thread(new ParameterizedThreadStart(ThreadRun));
                thread.Start(item);
            }
            else
            {
                done = true;
            }
           
        }
        // Constructors ---------------------

        // Properties ------------------------
        /// <summary>
        /// Public access to the protected boolean done
        /// </summary>
        public bool Done
        {
            get
            {
                return done;
            }
        }
        // Properties ------------------------

        // Functions -------------------------
        /// <summary>
        /// The run function for the thread, calls the thread function
        /// </summary>
        private void ThreadRun(Object ITEM)
        {
            threadFunc(ITEM);
            this.done = true;
        }

        /// <summary>
        /// Starts the thread with the callback function given at construction
        /// </summary>
        public void StartThread(Object ITEM)
        {
            if (done == true)
            {
                done = false;
                thread = new Thread(new ParameterizedThreadStart(ThreadRun));
                thread.Start(ITEM);
            }
        }
        // Functions -------------------------
    }
}
