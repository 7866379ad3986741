using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ShipGameData.Weapons
{
    /// <summary>
    /// Fires one missile per launch offset at each shot; LaunchOffests and LaunchAngles are matched
    /// by index and must have the same count.
    /// </summary>
    public class EnemyWeapon_RocketLauncher : Weapon
    {
        /// <summary>
        /// Milliseconds between volleys; owners may override it with SetRateOfFire.
        /// </summary>
        private const float RATE_OF_FIRE = 1750;

        private const float ROTATION_RATE = 150.0f;
        private const float MISSILE_SPEED = 75.0f;

        public List<Vector3> LaunchOffests = new List<Vector3>();
        public List<float> LaunchAngles = new List<float>();

        //------------------------------------------------------
        // Selected Rate of Fire:
        //     1750
        //
        //------------------------------------------------------
        public override void Init()
        {
            base.Init();

            TimeSinceProjectileFired = 0.0f;
            FireRate_InMS = RATE_OF_FIRE;
        }

        /// <summary>
        /// If called this function will instance a projectile in the world and move it based on the
        /// weapon Creator's rotation and + weapon Rate of Firing.
        /// </summary>
        /// <returns></returns>
        public override bool Shoot( GameTime gameTime )
        {
            // The base class enforces the rate of fire; a false return means no volley this call.
            if( !base.Shoot( gameTime ) )
            {
                return false;
            }

            for (int i = 0; i < LaunchOffests.Count(); i++)
            {
                // Instantiate a new missile
                Missile NewMissile = GlobalManagers.ObjectManager.Spawn(typeof(Missile), Owner.Position + LaunchOffests[i]) as Missile;

                // Missiles always home on the player ship, whatever the owner is aiming at.
                NewMissile.Target = GlobalManagers.GameManager.PlayerShip;

                // Ignore the owner variable - enemy is the boss, bullets just come out
                NewMissile.Shooter = Owner;

                NewMissile.Rotation = Owner.Rotation;
                // LaunchAngles are degrees added to the owner's yaw, e.g. 30 turns that missile 30
                // degrees away from the owner's heading.
                NewMissile.Rotation.Y += MathHelper.ToRadians(LaunchAngles[i]);

                NewMissile.RotationRate = ROTATION_RATE;
                NewMissile.Speed = MISSILE_SPEED;

                // Find the correct Sound cue to play
                GlobalManagers.SoundManager.StopCue(NewMissile.Cue_MissileLoop);
                // The spawned missile's default loop cue is stopped first and replaced with the
                // enemy cue so two loops do not play.
                NewMissile.Cue_MissileLoop = GlobalManagers.SoundManager.GetCue(SoundID.SOUND_MissileComplete_Enemy);

                // Only the last missile of the volley is kept.
                LastFiredShot = NewMissile;
            }
            
            return true;
        }
    }
}
