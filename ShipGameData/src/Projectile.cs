/*
 * Straight-flying shot that moves along local -Z at Speed and is flagged for removal once off
 * screen. On collision it applies damage only when shooter and target are on opposite sides, then
 * flags itself. EnemyBullet is a slower enemy version with a randomly varied speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData
{
    public class Projectile : GameObject
    {
        public GameObject Shooter;
        public int Damage;
        public float Speed;

        public override void Initialize()
        {
            base.Initialize();
            CollisionSphere.Radius = 3;
            Shooter = null;
            Damage = 1;
            Scale = 2;
            Speed = 200.0f;
            // Derived classes that change Speed must rebuild Velocity, as EnemyBullet does.
            Velocity = new Vector3(0, 0, -Speed);
        }

        public override void Update(GameTime gameTime)
        {
            if (GlobalManagers.CameraManager.IsPositionOnScreen(Position) == false)
            {
                bDestroy = true;
            }

            base.Update(gameTime);
        }

        public override void OnCollision(GameObject HitObject)
        {
            // With a null Shooter none of these checks pass, so the shot harms nothing.
            if (HitObject is PlayerShip && Shooter is EnemyShip)
            {
                PlayerShip ThePlayer = (PlayerShip)HitObject;
                ThePlayer.OnHitByProjectile(Shooter, this);
                this.bDestroy = true;
            }

            if (HitObject is EnemyShip && Shooter is PlayerShip)
            {
                EnemyShip TheEnemy = (EnemyShip)HitObject;
                TheEnemy.TakeDamage(Damage, this);
                this.bDestroy = true;
            }

            // Player shots can also destroy missiles fired by enemies.
            if (HitObject is Missile && ((Missile)HitObject).Shooter is EnemyShip && Shooter is PlayerShip)
            {
                ((Missile)HitObject).TakeDamage(Damage, this);
                this.bDestroy = true;
            }
        }
    }

    public class EnemyBullet : Projectile
    {
        public override void Initialize()
        {
            base.Initialize();
            Scale = 1;
            ModelType = ModelType.MODEL_EnemyBullet;
            BaseTextureID = TextureType.TEXTURE_Projectile_Enemy;
            CollisionSphere.Radius = 2;
            Speed = 130.0f;
            // Each bullet gets its own speed, 130 reduced by a random amount, so a volley spreads
            // out.
            Speed -= GlobalManagers.RandClass.Next(0, 40);
            Velocity = new Vector3(0, 0, -Speed);
        }
    }
}
