/*
 * A boss enemy that fires two weapons once it is on screen: a rocket launcher with two mirrored
 * launch points, and a tracking weapon aimed at the player ship. Initialize builds both weapons
 * and gives them their starting rates. Update fires both each frame after the base update.
 * TakeDamage compares remaining health with the full health stat and, in three stages, passes
 * smaller values to SetRateOfFire for both weapons; it spawns an attached smoke system at the
 * first stage and raises its ScaleEnd at the later ones. OnDestroy shuts that smoke down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ShipGameData.Weapons;

namespace ShipGameData
{
    public class EnemyBoss_MissileShooter : EnemyBoss
    {
        /// <summary>
        /// Starting values for SetRateOfFire; TakeDamage replaces them with the smaller stage
        /// values below as health falls.
        /// </summary>
        private const float MISSILE_LAUNCHER_ROF = 7000f;
        private const float TRACK_ROF = 500f;
        /// <summary>
        /// Health fractions that TakeDamage tests from the lowest upward: below 0.25 is stage 3,
        /// below 0.5 is stage 2, below 0.75 is stage 1.
        /// </summary>
        private const float DAMAGE_STAGE_1 = 0.75f;
        private const float DAMAGE_STAGE_2 = 0.5f;
        private const float DAMAGE_STAGE_3 = 0.25f;
        private const float DAMAGE_STAGE_1_FIRE_RATE_LAUNCHER = 6500f;
        private const float DAMAGE_STAGE_2_FIRE_RATE_LAUNCHER = 6000f;
        private const float DAMAGE_STAGE_3_FIRE_RATE_LAUNCHER = 5500f;
        private const float DAMAGE_STAGE_1_FIRE_RATE_TRACK = 400f;
        private const float DAMAGE_STAGE_2_FIRE_RATE_TRACK = 300f;
        private const float DAMAGE_STAGE_3_FIRE_RATE_TRACK = 200f;

        /// <summary>
        /// The tracking weapon; the inherited Weapon field holds the rocket launcher.
        /// </summary>
        Weapon SecondaryWeapon;
        /// <summary>
        /// Smoke attached to the boss; it stays null until a hit leaves health in the stage 1 band.
        /// </summary>
        Smoke_ParticleSystem ParticleSystem;

        public override void Initialize()
        {
            base.Initialize();
            ModelType = ModelType.MODEL_MissileShip;
            BaseTextureID = TextureType.TEXTURE_Bomber_Missiles;
            Health = GlobalManagers.GameManager.GameStats.Health_MissileShooter;

            CollisionSphere.Radius = 20f;

            Weapon = new EnemyWeapon_RocketLauncher();
            Weapon.AssignOwner(this);

            // The cast cannot fail because Weapon was just assigned this type. Offsets and angles
            // are added in the same order: the first offset goes with -45 and the second with 45.
            EnemyWeapon_RocketLauncher RocketLauncherWeapon = (Weapon as EnemyWeapon_RocketLauncher);
            RocketLauncherWeapon.LaunchOffests.Add(new Vector3(10f, 0, -10f));
            RocketLauncherWeapon.LaunchOffests.Add(new Vector3(-10f, 0, -10f));
            RocketLauncherWeapon.LaunchAngles.Add(-45f);
            RocketLauncherWeapon.LaunchAngles.Add(45f);
            Weapon.SetRateOfFire(MISSILE_LAUNCHER_ROF);

            SecondaryWeapon = new EnemyWeapon_Track();
            SecondaryWeapon.AssignOwner(this);
            SecondaryWeapon.SetRateOfFire(TRACK_ROF);
            (SecondaryWeapon as EnemyWeapon_Track).Target = GlobalManagers.GameManager.PlayerShip;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The base update still runs before this check; only the firing waits until the boss
            // has entered the screen.
            if (!bHasEnteredScreen)
            {
                return;
            }

            Weapon.Shoot(gameTime);
            SecondaryWeapon.Shoot(gameTime);
        }

        public override void TakeDamage(int DamageAmount, GameObject Projectile)
        {
            base.TakeDamage(DamageAmount, Projectile);

            // The float cast avoids integer division, which would give 0 for any damaged health.
            // For example, 30 out of 100 gives 0.3, which fails the 0.25 test and lands in stage
            // 2.
            float HealthPercentage = (float)Health / GlobalManagers.GameManager.GameStats.Health_MissileShooter;

            // Testing the lowest stage first means only the most severe matching stage applies;
            // health at or above 75% changes nothing.
            if (HealthPercentage < DAMAGE_STAGE_3)
            {
                Weapon.SetRateOfFire(DAMAGE_STAGE_3_FIRE_RATE_LAUNCHER);
                SecondaryWeapon.SetRateOfFire(DAMAGE_STAGE_3_FIRE_RATE_TRACK);
                // The smoke exists only if an earlier hit landed in the stage 1 band, so this
                // check is needed when a single hit drops health straight past 0.5.
                if (ParticleSystem != null)
                {
                    ParticleSystem.ScaleEnd = 35f;
                }
            }
            else if (HealthPercentage < DAMAGE_STAGE_2)
            {
                Weapon.SetRateOfFire(DAMAGE_STAGE_2_FIRE_RATE_LAUNCHER);
                SecondaryWeapon.SetRateOfFire(DAMAGE_STAGE_2_FIRE_RATE_TRACK);
                if (ParticleSystem != null)
                {
                    ParticleSystem.ScaleEnd = 20f;
                }
            }
            else if (HealthPercentage < DAMAGE_STAGE_1)
            {
                Weapon.SetRateOfFire(DAMAGE_STAGE_1_FIRE_RATE_LAUNCHER);
                SecondaryWeapon.SetRateOfFire(DAMAGE_STAGE_1_FIRE_RATE_TRACK);

                // Spawned only once; later hits in the same band reuse it, and AttachedTo ties it
                // to the boss.
                if(ParticleSystem == null)
                {
                    ParticleSystem = GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Smoke_ParticleSystem), Position) as Smoke_ParticleSystem;
                    ParticleSystem.AttachedTo = this;
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Shut down only if the smoke was ever spawned.
            if(ParticleSystem != null)
            {
                ParticleSystem.ShutDown();
            }
        }
    }
}
