/*
 * Configures a projectile variant: after the base setup it shrinks scale to 0.75, picks the spread
 * model and texture, and turns off alpha rendering.
 */
using Microsoft.Xna.Framework;
using ShipGameData.Managers;

namespace ShipGameData
{
    public class SpreadBullet : Projectile
    {
        public override void Initialize()
        {
            base.Initialize();

            Scale = 0.75f;

            ModelType = ModelType.MODEL_SpreadBullet;
            BaseTextureID = TextureType.TEXTURE_Projectile_Spread;
            bRenderInAlpha = false;
        }
    }
}
