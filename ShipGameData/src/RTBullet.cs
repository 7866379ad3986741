namespace ShipGameData
{
    /// <summary>
    /// Projectile of the Robotron weapon; base.Initialize runs first so these settings override
    /// its defaults.
    /// </summary>
    public class RTBullet : Projectile
    {
        public override void Initialize()
        {
            base.Initialize();

            Scale = 1.0f;
            ModelType = ModelType.MODEL_RTBullet;
            BaseTextureID = TextureType.TEXTURE_Projectile_RT;
            bRenderInAlpha = false;
        }
    }
}
