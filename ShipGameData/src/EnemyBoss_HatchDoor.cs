using Microsoft.Xna.Framework;
using ShipGameData.Weapons;

namespace ShipGameData
{
    /// <summary>
    /// Boss that shoots a tracking gun and, while idle, releases up to MaxTroopsAllowed fly-by
    /// enemies in one direction per idle period.
    /// </summary>
    public class EnemyBoss_HatchDoor : EnemyBoss
    {
        private const int IDLE_MIN_BASE = 5000;
        private const int IDLE_MAX_BASE = 10000;
        /// <summary>
        /// Milliseconds between troop releases during idle.
        /// </summary>
        private const int TROOP_RELEASE_RATE = 400;
        private const int MAX_RELEASED_ALLOWED = 4;
        private const float TRACK_ROF = 500.0f;
        /// <summary>
        /// Health fractions below which the boss escalates; checked from the lowest stage up so
        /// only one branch applies.
        /// </summary>
        private const float DAMAGE_STAGE_1 = 0.75f;
        private const float DAMAGE_STAGE_2 = 0.5f;
        private const float DAMAGE_STAGE_3 = 0.25f;
        private const float DAMAGE_STAGE_1_FIRE_RATE_LAUNCHER = 6500.0f;
        private const float DAMAGE_STAGE_2_FIRE_RATE_LAUNCHER = 6000.0f;
        private const float DAMAGE_STAGE_3_FIRE_RATE_LAUNCHER = 5500.0f;
        private const float DAMAGE_STAGE_1_FIRE_RATE_TRACK = 400.0f;
        private const float DAMAGE_STAGE_2_FIRE_RATE_TRACK = 300.0f;
        private const float DAMAGE_STAGE_3_FIRE_RATE_TRACK = 200.0f;

        /// <summary>
        /// Reused as the troop release timer, not the total idle time.
        /// </summary>
        private int ElapsedTimeInIdle;
        private int CurNumReleased;
        /// <summary>
        /// Zero means no direction chosen for this idle period; 1 to 3 pick 135, 180 or 225
        /// degrees.
        /// </summary>
        private int EnemyRotationIndex;
        private int MaxTroopsAllowed;

        // Particle system attached to deck of this specific ship
        private Smoke_ParticleSystem ParticleSystem;

        /// <summary>
        /// Initialize variables and load resources here..
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            ModelType = ModelType.MODEL_DoorHatchShip;
            BaseTextureID = TextureType.TEXTURE_Bomber_HatchDoor;
            Scale = 20.0f;
            Health = GlobalManagers.GameManager.GameStats.Health_HatchDoor;

            IdleMin = IDLE_MIN_BASE;
            IdleMax = IDLE_MAX_BASE;

            ElapsedTimeInIdle = 0;
            EnemyRotationIndex = 0;
            MaxTroopsAllowed = MAX_RELEASED_ALLOWED;

            // Bigger Collision sphere for the bigger ship
            CollisionSphere.Radius = 25.0f;

            // Instantiate the weapon
            Weapon = new EnemyWeapon_Track();
            
            // Assign this object as the weapon creator
            Weapon.AssignOwner(this);

            // Modify the rate of fire to be faster than the smaller ship
            Weapon.SetRateOfFire(TRACK_ROF);

            // Update its target to the player ship
            (Weapon as EnemyWeapon_Track).Target = GlobalManagers.GameManager.PlayerShip;
        }

        public override void Update( GameTime gameTime )
        {
            base.Update(gameTime);

            // Ignore input until the ship has made it to its first travelpoint - ie. ignores input when flying offscreen to the idle position
            if( !bHasEnteredScreen )
            {
                return;
            }

            // Try to shoot - handles rate of fire
            Weapon.Shoot(gameTime);

            // Fire off troopers based on a fire rate - If we are in the idle state
            if (CurState == EnemyState.ENEMY_STATE_Idle)
            {
                if (EnemyRotationIndex == 0)
                {
                    // Random.Next's upper bound is exclusive, so this yields 1, 2 or 3, matching
                    // the switch cases.
                    EnemyRotationIndex = GlobalManagers.RandClass.Next(1, 4);
                }

                // Increment the timer for  the current State
                ElapsedTimeInIdle += gameTime.ElapsedGameTime.Milliseconds;

                // Frame time carries over only to the reset, so releases are at least 400 ms apart
                // and drift later by the overshoot.
                if (ElapsedTimeInIdle > TROOP_RELEASE_RATE)
                {
                    // Reset the troop release timer
                    ElapsedTimeInIdle = 0;

                    // If we haven't spawned the max amount of troops possible, maintain the max...
                    if (CurNumReleased < MaxTroopsAllowed)
                    {
                        // Spawn a flying enemy
                        GameObject NewEnemy = GlobalManagers.ObjectManager.Spawn(typeof(Enemy_FlyBy), Position - new Vector3(0.0f, 4.0f, 0.0f));
                        {
                            switch (EnemyRotationIndex)
                            {
                                case 1:
                                {
                                    NewEnemy.Rotation.Y = MathHelper.ToRadians(135.0f);
                                }
                                break;

                                case 2:
                                {
                                    NewEnemy.Rotation.Y = MathHelper.ToRadians(180.0f);
                                }
                                break;

                                case 3:
                                {
                                    NewEnemy.Rotation.Y = MathHelper.ToRadians(225.0f);
                                }
                                break;
                            }
                        }

                        // Counts releases this idle period; leaving idle resets it, so each idle
                        // stint can release a full batch.
                        CurNumReleased++;
                    }
                }
            }
            else
            {
                // Keep Resetting Num Released
                CurNumReleased = 0;
                // Clearing the index makes the next idle period pick a fresh direction.
                EnemyRotationIndex = 0;
            }
        }

        /// <summary>
        /// Picks the next random location among travel points 1 through 4 and the boss location of 8
        /// - we only want this one to move a small amount
        /// </summary>
        public override int GetNextTravelPoint()
        {
            // Upper bound is exclusive: values 1 to 5, with 5 remapped to travel point 8.
            int NextPos = GlobalManagers.RandClass.Next(1, 6);

            if (NextPos == 5)
            {
                NextPos = 8;
            }

            return NextPos;
        }

        /// <summary>
        /// Take damage functionality
        /// </summary>
        public override void TakeDamage(int DamageAmount, GameObject Projectile)
        {
            base.TakeDamage(DamageAmount, Projectile);

            // Fraction of full health, e.g. 300 of 1000 gives 0.3, which lands in stage 2.
            float HealthPercent = (float)Health / GlobalManagers.GameManager.GameStats.Health_HatchDoor;

            if (HealthPercent < DAMAGE_STAGE_3)
            {
                Weapon.SetRateOfFire(DAMAGE_STAGE_3_FIRE_RATE_TRACK);
                // Caps only rise as health falls; the cap applies to the next release check.
                MaxTroopsAllowed = 7;

                // Increment the smoke level
                if (ParticleSystem != null)
                {
                    ParticleSystem.ScaleEnd = 35.0f;
                }
            }
            else if (HealthPercent < DAMAGE_STAGE_2)
            {
                Weapon.SetRateOfFire(DAMAGE_STAGE_2_FIRE_RATE_TRACK);
                MaxTroopsAllowed = 6;

                // Increment the smoke level
                if (ParticleSystem != null)
                {
                    ParticleSystem.ScaleEnd = 20.0f;
                }
            }
            else if (HealthPercent < DAMAGE_STAGE_1)
            {
                Weapon.SetRateOfFire(DAMAGE_STAGE_1_FIRE_RATE_TRACK);
                MaxTroopsAllowed = 5;

                // Spawn the smoke at the first dent
                if (ParticleSystem == null)
                {
                    // The smoke system is created only once; the lower stages only enlarge it and
                    // do nothing if it is still null.
                    ParticleSystem = GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Smoke_ParticleSystem), Position) as Smoke_ParticleSystem;
                    ParticleSystem.AttachedTo = this;
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Shutdown the attached particle system
            if (ParticleSystem != null)
            {
                // The smoke is attached to the boss, so it is stopped here rather than left
                // running after death.
                ParticleSystem.ShutDown();
            }
        }
    }
}
