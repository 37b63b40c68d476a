using System;

namespace Platformer
{
    public class AppMain
    {
        static PlatformerGame game;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            game = new PlatformerGame();
            // Run blocks until the game exits.
            game.Run();
        }
    }
}
