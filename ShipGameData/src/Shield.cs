using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    /// <summary>
    /// Class simply contains a bounding volume and reference to the ship
    /// that activated it. Hits to it are absorbed by the shield instead
    /// of the ship.
    /// </summary>
    public class Shield : GameObject
    {
        public GameObject AttachedTo;
        public int Health;

        public override void Initialize()
        {
            base.Initialize();

            Health = GlobalManagers.GameManager.GameStats.Health_Shield;
            this.ModelType = ModelType.MODEL_Shield;
            BaseTextureID = TextureType.TEXTURE_Shield;

            bRenderInAlpha = true;

            CollisionSphere.Radius = 20f;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // AttachedTo must be set before the first update; the shield follows its owner each
            // frame.
            Position = AttachedTo.Position;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Destroying the shield always disables the player's shield, whatever it is attached
            // to.
            GlobalManagers.GameManager.PlayerShip.EnableShield(false);
        }

        /// <summary>
        /// Given a damage amount, decrease the health of this shield
        /// </summary>
        /// <param name="DamageAmount"></param>
        public void AbsorbDamage(int DamageAmount)
        {
            Health -= DamageAmount;

            // Health at or below zero flags destruction, but the hit sound still plays for the
            // final hit.
            if (Health <= 0)
            {
                bDestroy = true;
            }

            GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_ShieldHit);
        }

        public override void OnCollision(GameObject HitObject)
        {
            // Collisions with the owner and with the owner's own shots are ignored.
            if (HitObject == AttachedTo)
            {
                return;
            }

            base.OnCollision(HitObject);

            // IsSubclassOf excludes the base Projectile and EnemyShip types themselves; only
            // derived types are handled.
            if (HitObject.GetType().IsSubclassOf(typeof(Projectile)))
            {
                // If we hit a bullet, grab the damage, remove it
                // and decrease the health
                Projectile HitProjectile = HitObject as Projectile;
                if (HitProjectile.Shooter == AttachedTo)
                {
                    return;
                }

                AbsorbDamage(HitProjectile.Damage);
                HitProjectile.bDestroy = true;
            }
            else if (HitObject.GetType().IsSubclassOf(typeof(EnemyShip)))
            {
                // Hit an enemy ship, take tons of dmg
                AbsorbDamage(GlobalManagers.GameManager.GameStats.Health_Shield/2);
                EnemyShip HitShip = HitObject as EnemyShip;
                HitShip.TakeDamage(50, null);
            }
        }
    }
}
