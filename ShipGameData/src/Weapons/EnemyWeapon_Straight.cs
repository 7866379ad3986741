/*
 * Enemy weapon that always fires at one fixed angle. Init sets the enemy bullet class and a 200 ms
 * interval. Shoot lets the base decide whether the interval has passed and fires only when it says
 * a shot is due.
 */
using Microsoft.Xna.Framework;


namespace ShipGameData.Weapons
{
    public class EnemyWeapon_Straight : Weapon
    {
        //============================================================
        // Constants
        const float RATE_OF_FIRE = 200;
        //============================================================

        public int BaseRotation = 0;

        //============================================================
        // EnemyWeapon_Straight - Init
        public override void Init()
        {
            base.Init();

            ProjectileClass = typeof(EnemyBullet);
            TimeSinceProjectileFired = 0;
            FireRate_InMS = RATE_OF_FIRE;

            BaseRotation = 0;
        }
        //============================================================
        // EnemyWeapon_Straight - Shoot
        public override bool Shoot(GameTime gameTime)
        {
            bool bFiredShot = base.Shoot(gameTime);

            if (!bFiredShot)
            {
                return false;
            }

            // A single shot at BaseRotation degrees with no positional offset.
            base.FireShot(BaseRotation, Vector3.Zero);
            
            return true;
        }
        //============================================================
    }
}
