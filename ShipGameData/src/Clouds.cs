/*
 * Sets up a cloud scenery object at unit scale with the cloud model and texture, drawn in the
 * alpha pass and excluded from collision.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace ShipGameData
{
    class Clouds : GameObject
    {
        public override void Initialize()
        {
            Scale = 1.0f;
            ModelType = ModelType.MODEL_Clouds;
            BaseTextureID = TextureType.TEXTURE_Clouds;
            bRenderInAlpha = true;
            bDoCollision = false;
        }
    }
}
