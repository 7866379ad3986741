using Microsoft.Xna.Framework;

namespace ShipGameData
{
    /// <summary>
    /// Backdrop asteroid that turns about itself at RotationSpeed and drifts past below the play
    /// plane; it is removed once it has left the bottom of the screen.
    /// </summary>
    class Asteroid : GameObject
    {
        /// <summary>
        /// Degrees per second.
        /// </summary>
        public float RotationSpeed;

        public override void Initialize()
        {
            base.Initialize();
            ModelType = ModelType.MODEL_Asteroid;
            BaseTextureID = TextureType.TEXTURE_Asteroid;
            bDoCollision = false;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            ModelRotation.Y += MathHelper.ToRadians(RotationSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds);

            if (GlobalManagers.CameraManager.WorldToScreenCoords(Position).Y > GlobalManagers.CameraManager.ViewportRect.Height * 2)
            {
                bDestroy = true;
            }
        }
    }
}
