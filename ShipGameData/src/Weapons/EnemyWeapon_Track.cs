using System;
using Microsoft.Xna.Framework;

namespace ShipGameData.Weapons
{
    /// <summary>
    /// Enemy gun that fires at its target, leading it by default, with a randomized delay between
    /// shots.
    /// </summary>
    public class EnemyWeapon_Track : WeaponTrack
    {
        private const float RATE_OF_FIRE = 600;

        public GameObject Target;
        public bool bLeadTarget;
        public int RandRateOfFireModifier;
        public float RateOfFire_Base;

        //--------------------------------------------------------------------------
        // Selected Rate of Fire:
        //   350 - 850
        //--------------------------------------------------------------------------
        public override void Init()
        {
            base.Init();

            ProjectileClass = typeof(EnemyBullet);

            TimeSinceProjectileFired = 0.0f;
            // Next's upper bound is exclusive, so the first delay is 350..849 ms.
            FireRate_InMS = GlobalManagers.RandClass.Next(350, 850);
            Target = null;
            bLeadTarget = true;

            ID = WeaponID.WEAPON_Invalid;
            // Later delays are RateOfFire_Base ± this amount, e.g. 600 ± 250 gives 350..849 ms.
            RandRateOfFireModifier = 250;
            RateOfFire_Base = RATE_OF_FIRE;
        }

        /// <summary>
        /// If called this function will update the weapons time since last fire and instance
        /// a projectile in the world shooting away
        /// </summary>
        /// <returns></returns>
        public override bool Shoot(GameTime gameTime)
        {
            if (!base.Shoot(gameTime))
            {
                return false;
            }

            // Update the Rate of fire with every shot to keep it inconsistant
            FireRate_InMS = GlobalManagers.RandClass.Next((int)RateOfFire_Base - RandRateOfFireModifier, (int)RateOfFire_Base + RandRateOfFireModifier);

            // With no target the shot goes along the owner's forward vector.
            if (Target == null)
            {
                // Basic shot in the forward vector and play the player shot sound
                FireShot(Owner.Orientation.Forward, new Vector3(0.0f, 0.0f, 0.0f));

                GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_EnemyStraightShot);
            }
            else
            {
                // Set target for object
                if (!bLeadTarget)
                {
                    Vector3 PlayerDirection = Target.Position - Owner.Position;
                    // Normalize yields NaN if the target sits exactly on the owner.
                    PlayerDirection.Normalize();

                    // Shot straight at the target's current position
                    FireShot(PlayerDirection, new Vector3(0.0f, 0.0f, 0.0f));

                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_EnemyStraightShot);
                }
                else
                {
                    // Shot leading the target
                    FireShotTowardsTarget(Target);

                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_EnemyStraightShot);
                }
            }

            return true;
        }

        /// <summary>
        /// Acquire Targets is Derrived in child classes to determine which type of target should be prioritized over the other.
        /// Start with the highest priority target and work your way down ending with unique
        /// </summary>
        public override void AcquireTargets()
        {
        }
    }
}
