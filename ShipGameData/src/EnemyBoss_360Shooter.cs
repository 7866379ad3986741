using Microsoft.Xna.Framework;
using ShipGameData.Weapons;

namespace ShipGameData
{
    /// <summary>
    /// Boss whose gun turns a step after every shot, so its bullets sweep all around it.
    /// </summary>
    public class EnemyBoss_360Shooter : EnemyBoss
    {
        private const float STRAIGHT_ROF = 100.0f;
        /// <summary>
        /// Degrees the gun turns after each shot.
        /// </summary>
        private const int SHOT_ROTATION_STEP = 25;

        public override void Initialize()
        {
            base.Initialize();

            ModelType = ModelType.MODEL_360GunShip;
            BaseTextureID = TextureType.TEXTURE_Bomber_360Shooter;
            Scale = 20.0f;
            Health = GlobalManagers.GameManager.GameStats.Health_360Shooter;

            CollisionSphere.Radius = 20.0f;

            Weapon = new EnemyWeapon_Straight();
            Weapon.AssignOwner(this);
            Weapon.SetRateOfFire(STRAIGHT_ROF);
        }

        /// <summary>
        /// The gun fires once the boss has entered the screen.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (!bHasEnteredScreen)
            {
                return;
            }

            if (Weapon.Shoot(gameTime))
            {
                EnemyWeapon_Straight Gun = Weapon as EnemyWeapon_Straight;
                Gun.BaseRotation = (Gun.BaseRotation + SHOT_ROTATION_STEP) % 360;

                GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_EnemyStraightShot);
            }
        }
    }
}
