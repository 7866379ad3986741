/*
 * A planet that takes no part in collision and, in PostInit, spawns its own cloud layer at its
 * position, scaled to 18.5.
 */
using Microsoft.Xna.Framework;

namespace ShipGameData
{
    class Planet : GameObject
    {
        public PlanetClouds Clouds;

        public override void Initialize()
        {
            base.Initialize();
            ModelType = ModelType.MODEL_Planet;
            BaseTextureID = TextureType.TEXTURE_Planet;
            bDoCollision = false;
        }

        public override void PostInit()
        {
            base.PostInit();

            Clouds = GlobalManagers.ObjectManager.Spawn(typeof(PlanetClouds), Position) as PlanetClouds;
            // Zero velocity keeps the cloud layer from drifting off the planet, so it only spins
            // in place.
            Clouds.Velocity = new Vector3(0, 0, 0);
            Clouds.Scale = 18.5f;
        }
    }
}
