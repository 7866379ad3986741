/*
 * A see-through cloud layer, drawn in the alpha pass with collision off, that turns slowly about
 * its Y axis.
 */
using Microsoft.Xna.Framework;

namespace ShipGameData
{
    class PlanetClouds : GameObject
    {
        public override void Initialize()
        {
            base.Initialize();
            bRenderInAlpha = true;
            ModelType = ModelType.MODEL_PlanetClouds;
            BaseTextureID = TextureType.TEXTURE_PlanetClouds;
            bDoCollision = false;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Turns 1 degree per second, scaled by elapsed time so the speed does not depend on
            // frame rate.
            Rotation.Y += MathHelper.ToRadians(1f * (float)gameTime.ElapsedGameTime.TotalSeconds);

            // Resets to 0 once past 360 degrees, which drops the small overshoot.
            if(MathHelper.ToDegrees(Rotation.Y) > 360f)
            {
                Rotation.Y = 0f;
            }
        }
    }
}
