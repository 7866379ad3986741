using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ShipGameData
{
    /// <summary>
    /// Space backdrop that seeds a planet, clouds and asteroids, then keeps spawning asteroids on a
    /// timer.
    /// </summary>
    internal class Space : GroundPiece
    {
        /// <summary>
        /// Spawn interval in milliseconds.
        /// </summary>
        private const int ASTEROID_RATE = 200;

        /// <summary>
        /// Must be set before PostInit runs, as Space_NoPlanet does in Initialize.
        /// </summary>
        public bool bHasPlanet = true;

        int ElapsedTime;

        //--------------------------------------------------------------------------
        public override void Initialize()
        {
            base.Initialize();

            ModelType = ModelType.MODEL_SpaceEnv;
            BaseTextureID = TextureType.TEXTURE_Space;

            Length = 300000.0f;

            Velocity = new Vector3(0, 0, 0);

            Scale = 4.0f;
        }

        public override void PostInit()
        {
            base.PostInit();

            // Spawn the planets offscreen so that they fly back through
            if ( bHasPlanet )
            {
                Vector3 NewPos = new Vector3(-1200, -2000, -1200);
                Planet CurPlanet = GlobalManagers.ObjectManager.Spawn(typeof(Planet), NewPos) as Planet;

                // Keep the planet stationary
                CurPlanet.Velocity = new Vector3(0.0f, 0, 0);

                CurPlanet.Scale = 18;
            }

            // Spawn a bunch of asteroids
            for ( int i = 0; i < 100; i++ )
            {
                // High Chance for a cloud
                if ( i < 5 )
                {
                    // Null when too close in height to an existing cloud, hence the check.
                    GasClouds NewCloud = SpawnRandomGasCloud();
                    if ( NewCloud != null )
                    {
                        // Initialize them close to where the player will pass
                        NewCloud.Position.Z = GlobalManagers.RandClass.Next(-2000, 2000);
                    }
                }
                else
                {
                    // Initial asteroids are moved near the play area instead of the far spawn
                    // depth.
                    Asteroid NewAsteroid = SpawnRandomAsteroid();

                    // Initialize them close to where the player will pass
                    NewAsteroid.Position.Z = GlobalManagers.RandClass.Next(-700, 700);
                }
            }
        }

        // Spawns an asteroid at a random location then finds the rotation and velocity for the asteroid
        public Asteroid SpawnRandomAsteroid()
        {
            // Pick a random location
            float RandomX = GlobalManagers.RandClass.Next(-2000, 2000);
            // Next's upper bound is exclusive, so Y falls in -1000 to -501.
            float RandomY = GlobalManagers.RandClass.Next(-1000, -500);
            // New asteroids appear 100 units behind the backdrop and travel forward on Z.
            float RandomZ = Position.Z - 100.0f;

            // Pick a random speed
            float Speed = GlobalManagers.RandClass.Next(10, 200);

            // Pick a random scale of at least 0.3f but less than 2.0f
            float NewScale = (GlobalManagers.RandClass.Next(3,20) * 0.1f);

            Vector3 NewPos = new Vector3(RandomX, RandomY, RandomZ);

            // Spawn the new asteroid
            Asteroid NewAsteroid = GlobalManagers.ObjectManager.Spawn(typeof(Asteroid), NewPos) as Asteroid;

            NewAsteroid.Velocity = new Vector3(0.0f, 0, Speed);
            NewAsteroid.Scale = NewScale;

            // Pick a random facing
            float XRot = GlobalManagers.RandClass.Next(-90, 90);
            float YRot = GlobalManagers.RandClass.Next(-90, 90);
            float ZRot = GlobalManagers.RandClass.Next(-90, 90);

            // These are whole-degree values in -90..89; whether ModelRotation expects radians is
            // not converted here, unlike the cloud below.
            NewAsteroid.ModelRotation = new Vector3(XRot, YRot, ZRot);

            // Pick a random rotation in degrees/Sec
            float RotationSpeed = GlobalManagers.RandClass.Next(-60, 60);
            NewAsteroid.RotationSpeed = RotationSpeed;

            return NewAsteroid;
        }

        // Spawns a gas cloud at a random location then finds the rotation and velocity for the cloud
        public GasClouds SpawnRandomGasCloud()
        {
            // Pick a random location
            float RandomX = GlobalManagers.RandClass.Next(-2000, 2000);
            // Next(-4999, -4700) gives -4999 to -4701.
            float RandomY = GlobalManagers.RandClass.Next(-4999, -4700);      // Clouds much even lower so the planet shows up through it
            float RandomZ = Position.Z - 3500.0f;
            
            // Pick a random speed
            float Speed = GlobalManagers.RandClass.Next(20, 40);

            // Pick a random scale greater than 3.0f but less than 10.0f
            float NewScale = (GlobalManagers.RandClass.Next(30, 100) * 0.1f);
            
            // Pick a random facing
            float YRot = GlobalManagers.RandClass.Next(0, 90);

            Vector3 NewPos = new Vector3(RandomX, RandomY, RandomZ);

            // Don't spawn a cloud on the same sorta position as another cloud - pick
            // a random location then check the list of clouds for one that already exists.
            List<GameObject> ExistingClouds;
            GlobalManagers.ObjectManager.GetObjectsByClass(typeof(GasClouds), out ExistingClouds);

            // Check the existing clouds against the new location
            foreach (GasClouds CurCloud in ExistingClouds)
            {
                // Only height is compared: a new cloud is refused if any cloud lies within 3 units
                // on Y, whatever its X or Z.
                if (MathHelper.Distance(CurCloud.Position.Y, RandomY) < 3.0f)
                {
                    System.Diagnostics.Debug.Print("Asteroid Killed");
                    return null;
                }
            }

            // Spawn the new cloud
            GasClouds NewCloud = GlobalManagers.ObjectManager.Spawn(typeof(GasClouds), NewPos) as GasClouds;
            NewCloud.Velocity = new Vector3(0.0f, 0, Speed);
            NewCloud.Scale = NewScale;
            NewCloud.ModelRotation.Y = MathHelper.ToRadians(YRot);

            // Color them green 50/50
            bool bGetsGreenGas = GlobalManagers.RandClass.Next(0, 2) == 1;
            if (bGetsGreenGas)
            {
                NewCloud.BaseTextureID = TextureType.TEXTURE_GasCloudsGreen;
                // Content must be reloaded for the changed texture ID to take effect.
                NewCloud.ReloadContent();
            }

            return NewCloud;
        }

        public override void Update( GameTime gameTime )
        {
            base.Update( gameTime );

            // Offset elapsed time
            ElapsedTime += gameTime.ElapsedGameTime.Milliseconds;

            // Leftover time is dropped on reset, so spawns are at least 200 ms apart.
            if ( ElapsedTime > ASTEROID_RATE )
            {
                // Reset timer
                ElapsedTime = 0;

                // Normally spawn an asteroid
                int RandomCloud = GlobalManagers.RandClass.Next(0, 100);
                if( RandomCloud == 0 )
                {
                    SpawnRandomGasCloud();
                }
                else
                {
                    SpawnRandomAsteroid();
                }
            }
        }
    }

    internal class Space_NoPlanet : Space
    {
        public override void Initialize()
        {
            base.Initialize();

            // Runs in Initialize, before PostInit, so the base PostInit skips the planet.
            bHasPlanet = false;
        }
    }

    internal class Space_BigPlanet : Space
    {
        /// <summary>
        /// Replaces the base PostInit without calling it, so the seeding loop is repeated here with
        /// a larger planet.
        /// </summary>
        public override void PostInit()
        {
            // Spawn the planets offscreen so that they fly back through
            if (bHasPlanet)
            {
                Vector3 NewPos = new Vector3(-1200, -2000, -1200);
                Planet CurPlanet = GlobalManagers.ObjectManager.Spawn(typeof(Planet), NewPos) as Planet;

                // Keep the planet stationary
                CurPlanet.Velocity = new Vector3(0.0f, 0, 0);

                CurPlanet.Scale = 30;
                // The cloud layer is scaled slightly above the planet so it sits outside the
                // surface.
                CurPlanet.Clouds.Scale = 30.5f;
            }

            // Spawn a bunch of asteroids
            for (int i = 0; i < 100; i++)
            {
                // High Chance for a cloud
                if (i < 5)
                {
                    GasClouds NewCloud = SpawnRandomGasCloud();
                    if (NewCloud != null)
                    {
                        // Initialize them close to where the player will pass
                        NewCloud.Position.Z = GlobalManagers.RandClass.Next(-2000, 2000);
                    }
                }
                else
                {
                    Asteroid NewAsteroid = SpawnRandomAsteroid();

                    // Initialize them close to where the player will pass
                    NewAsteroid.Position.Z = GlobalManagers.RandClass.Next(-700, 700);
                }
            }
        }
    }
}
