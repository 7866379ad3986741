namespace ShipGame
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Disposing the game when Run returns releases the graphics device and content it
            // owns.
            using (ShipGame game = new ShipGame())
            {
                // The keyboard drives a stand-in game controller; the game has started SDL by now.
                Stubs.KeyboardGamePad.Attach(game);
                game.Run();
            }
        }
    }
}
