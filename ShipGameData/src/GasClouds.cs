namespace ShipGameData
{
    /// <summary>
    /// Decorative gas cloud drawn in the alpha pass and left out of collision.
    /// </summary>
    class GasClouds : GameObject
    {
        public override void Initialize()
        {
            ModelType = ModelType.MODEL_GasClouds;
            BaseTextureID = TextureType.TEXTURE_GasClouds;
            bRenderInAlpha = true;
            bDoCollision = false;
        }
    }
}
