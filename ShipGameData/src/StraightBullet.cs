/*
 * Configures the straight projectile: Projectile's setup runs first, and then scale 1, the
 * straight-bullet model and texture, and opaque rendering replace whatever it set for those.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace ShipGameData
{
    public class StraightBullet : Projectile
    {
        public override void Initialize()
        {
            base.Initialize();

            Scale = 1.0f;
            ModelType = ModelType.MODEL_StraightBullet;
            BaseTextureID = TextureType.TEXTURE_Projectile_Straight;
            bRenderInAlpha = false;
        }
    }
}
