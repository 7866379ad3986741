/*
 * Keeps the on-screen UI objects in list order, updates them each frame, and draws them in one
 * sprite batch scaled from a 1280×720 layout to the real viewport. Initialize must come first,
 * since it creates the batch and the list and records the viewport size, which is read only once.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData.Managers
{
    public class UIManager
    {
        public const float DEFAULT_SCREEN_WIDTH = 1280.0f;
        public const float DEFAULT_SCREEN_HEIGHT = 720.0f;
        SpriteBatch SpriteBatch;
        public SpriteFont FontSprite;
        public SpriteFont ButtonFontSprite;
        List<UIObject> ActiveUIObjects;

        Matrix ScreenScale;
        public int ViewportWidth;
        public int ViewportHeight;

        public void Initialize(GraphicsDevice GraphicsDevice)
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            ActiveUIObjects = new List<UIObject>();

            float WidthScale = GraphicsDevice.Viewport.Width / DEFAULT_SCREEN_WIDTH;
            // Width alone sets the scale on both axes, so the aspect ratio is kept. At 1920×1080
            // the scale is 1.5, while a 1280×1024 screen gets 1.0 and leaves extra room below the
            // layout.
            ScreenScale = Matrix.CreateScale(WidthScale, WidthScale, 1.0f);

            ViewportHeight = GraphicsDevice.Viewport.Height;
            ViewportWidth = GraphicsDevice.Viewport.Width;
        }

        public void LoadContent(ContentManager ContentManager)
        {
            FontSprite = ContentManager.Load<SpriteFont>("Fonts\\ZorgabaFont");
        }

        public void Update(GameTime gameTime)
        {            
            // Count is read on every pass, so objects added during an update are also updated in
            // the same frame.
            for (int i = 0; i < ActiveUIObjects.Count; i++ )
            {
                ActiveUIObjects[i].Update(gameTime);
            }
        }

        public void Draw(GameTime gameTime)
        {
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, ScreenScale);
            for (int i = 0; i < ActiveUIObjects.Count; i++)
            {
                ActiveUIObjects[i].Draw(gameTime, SpriteBatch);
            }
            SpriteBatch.End();
        }

        public void AddUIObject(UIObject NewUIObject)
        {
            ActiveUIObjects.Add(NewUIObject);
        }

        public void RemoveUIObject(UIObject ObjectToRemove)
        {
            // OnRemove is called even when the object is not in the list.
            ObjectToRemove.OnRemove();
            ActiveUIObjects.Remove(ObjectToRemove);
        }

        public void Shutdown()
        {
            ActiveUIObjects.Clear();
        }
    }
}
