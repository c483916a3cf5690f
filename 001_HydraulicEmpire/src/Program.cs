/*
 * Creates one Main game and calls Run, which blocks until the game exits.
 */
#region Using statements


#endregion Using statements

namespace Hydraulic_Empire
{
    internal static class Program
    {
        #region Methods

        private static void Main(string[] args)
        {
            // The using block disposes the game even if Run throws.
            using (Main game = new Main())
                game.Run();
        }

        #endregion Methods
    }
}
