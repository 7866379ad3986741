/*
 * Sets up the water ground and feeds gas clouds into the scene. PostInit makes fifteen spawn
 * attempts and moves the clouds that succeed to Z values from -500 to 99; Update makes one more
 * attempt each time the timer passes CLOUD_RATE. Every attempt places a cloud back from the
 * camera's look-at point and returns null instead if it would repeat a cloud's height or crowd a Z
 * band.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace ShipGameData
{
    /// <summary>
    /// Scrolling water ground moving +Z at 150 units per second, which also spawns gas clouds every
    /// CLOUD_RATE ms.
    /// </summary>
    class MountainGround : GroundPiece
    {
        private const int CLOUD_RATE = 2000; //ms 

        private int ElapsedTime;

        public override void Initialize()
        {
            base.Initialize();
            
            ModelType = ModelType.MODEL_WaterGround;
            BaseTextureID = TextureType.TEXTURE_Water;
            Length = 2995.0f;

            Velocity = new Vector3(0, 0, 150);
        }

        public override void PostInit()
        {
            base.PostInit();
            {//above horizon
                for (int i = 0; i < 15; i++)
                {
                    GasClouds clouds = SpawnRandomGasCloud();
                    if (clouds != null)
                    {
                        // Only clouds that passed the crowding checks get here; their far spawn Z
                        // is replaced so they start spread near the origin.
                        clouds.Position.Z = GlobalManagers.RandClass.Next(-500, 100);
                    }
                }
            }
        }

        public GasClouds SpawnRandomGasCloud()
        {
            // Next(20, 40) yields 20 to 39, so scale is 2.0 to 3.9, and larger clouds start
            // farther back: with a ViewRadius of 1000, scale 2.0 puts Z at LookAt.Z - 3000.
            float Scale = GlobalManagers.RandClass.Next(20, 40) * 0.1f;
            float X = GlobalManagers.RandClass.Next(-300, 300);
            float Y = GlobalManagers.RandClass.Next(-50, 0);
            float Z = GlobalManagers.CameraManager.LookAt.Z - (GlobalManagers.CameraManager.ViewRadius * 1.5f * Scale);
            float ZVelocity = GlobalManagers.RandClass.Next(10, 30);
            float YRot = GlobalManagers.RandClass.Next(0, 360);

            Vector3 Position = new Vector3(X, Y, Z);

            //dont spam spawn. check for clouds near this spawn pos
            List<GameObject> CloudsList;
            GlobalManagers.ObjectManager.GetObjectsByClass(typeof(GasClouds), out CloudsList);
            foreach (GasClouds clouds in CloudsList)
            {
                // Heights are whole numbers from -50 to -1, so clouds from this method share only
                // 50 heights and a repeated one is turned down.
                if (MathHelper.Distance(clouds.Position.Y, Y) < 1.0f)
                    return null;
            }
            // Up to three clouds within 50 units in Z are tolerated; the fourth returns null.
            int spawnCounter = 0;
            foreach (GasClouds clouds in CloudsList)
            {
                if (MathHelper.Distance(clouds.Position.Z, Z) < 50.0f)
                {
                    ++spawnCounter;
                    if (spawnCounter > 3)
                    {
                        return null;
                    }
                }
            }

            GasClouds newClouds = GlobalManagers.ObjectManager.Spawn(typeof(GasClouds), Position) as GasClouds;
            newClouds.Velocity = new Vector3(0, 0, ZVelocity);
            newClouds.Scale = Scale;
            newClouds.ModelRotation.Y = MathHelper.ToRadians(YRot);
            newClouds.BaseTextureID = TextureType.TEXTURE_Clouds;
            newClouds.ReloadContent();

            return newClouds;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            {
                ElapsedTime += gameTime.ElapsedGameTime.Milliseconds;
                // Resetting to zero drops leftover time, so with 16 ms frames attempts come about
                // every 2.0 s, and a rejected attempt waits a full interval.
                if (ElapsedTime > CLOUD_RATE)
                {
                    ElapsedTime = 0;

                    SpawnRandomGasCloud();
                }
            }

        }

        public override void Draw()
        {
        }
    }
}
