using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ShipGameData;

namespace ShipGame
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class ShipGame : Game
    {
        /// <summary>
        /// Manager for gamer services.
        /// </summary>
        public static GamerServicesComponent gamerServicesComponent;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShipGame()
        {
            // The device manager must be created in the constructor, because the base Game looks
            // it up before Initialize runs.
            GlobalManagers.Graphics = new GraphicsDeviceManager(this);

            //Tell the content from where to load the content
            Content.RootDirectory = "Content";

            //Add the gamer services component to the game component collection.
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Called after the Game and GraphicsDevice are created, but before LoadContent.
        /// </summary>
        protected override void Initialize()
        {
            // Managers are set up before base.Initialize so the graphics device exists and
            // components start after them.
            GlobalManagers.Init(this);
            base.Initialize();
        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            // All content goes through the one ContentManager rooted at the Content folder.
            GlobalManagers.LoadContent(Content);
        }

        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Exit only requests shutdown, so this frame's update and draw still run afterwards.
            if (GlobalManagers.InputManager.ShouldExitGame())
            {
                this.Exit();
            }

            // Shared managers update before base.Update, so registered components such as gamer
            // services run after them.
            GlobalManagers.Update(gameTime);
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The clear colour comes from the managers, so the background can change without
            // touching this class.
            GraphicsDevice.Clear(GlobalManagers.BufferColor);

            GlobalManagers.Draw(gameTime);

            base.Draw(gameTime);
        }
    }
}
