/*
 * Pickup object that the game manager spawns and then gives a Type and texture. When the player
 * ship touches it, ApplyBonus grants the matching bonus and plays its sound, and the pickup flags
 * itself for destruction. Collisions with any other object are ignored.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    /// <summary>
    /// This class is the powerup volume. It basically just informs any clients
    /// what type of powerup it is so the spawner can be notified.
    /// </summary>
    class Powerup : GameObject
    {
        public PowerupType Type;

        public override void Initialize()
        {
            base.Initialize();

            Scale = 0.5f;

            this.ModelType = ModelType.MODEL_Powerup1;

            Rotation.X = MathHelper.ToRadians(-90.0f);

            CollisionSphere.Radius = 10f;

            bAddCameraVelocity = false;
        }

        public override void OnCollision(GameObject HitObject)
        {
            if (HitObject is PlayerShip)
            {
                ApplyBonus();
                bDestroy = true;
            }
        }

        /// <summary>
        /// Used once we know the player has hit a powerup.
        /// </summary>
        private void ApplyBonus()
        {
            // The bonus goes to the game manager's player ship rather than the collided object.
            PlayerShip Player = GlobalManagers.GameManager.PlayerShip;
            switch (Type)
            {
                case PowerupType.POWERUP_WeaponUpgrade:
                    Player.UpgradeWeapon();
                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_WeaponPickup);
                    break;

                case PowerupType.POWERUP_Life:
                    Player.Lives++;
                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_LifePickup);
                    break;

                case PowerupType.POWERUP_Health:
                    // Health pickups pass a fixed 999999 to AddHealth rather than an amount tied
                    // to the player's health.
                    Player.AddHealth(999999);
                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_HealthPickup);
                    break;

                case PowerupType.POWERUP_Shield:
                    // The shield stays enabled until the Shield object's own OnDestroy calls
                    // EnableShield(false) when its health runs out.
                    Player.EnableShield(true);
                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_ShieldPickup);
                    break;

                case PowerupType.POWERUP_Bomb:
                    Player.Bombs++;
                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_BombPickup);
                    break;
            }
        }
    }
}
