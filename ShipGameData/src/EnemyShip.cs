/*
 * Base enemy that sets default stats, then each frame flags itself for removal once it is out of
 * play, runs the per-type AI hook, and moves through GameObject.Update. Damage and firing are
 * ignored while the ship is off screen. A kill sets off an explosion, a powerup spawn, a sound and
 * an entry in the player's kill record. Subclasses override Initialize to set model, speed and
 * health, and override UpdateAI to steer.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData
{
    public class EnemyShip : GameObject
    {
        public float ShipSpeed;
        public int Health;
        public Weapon Weapon;
        public const float DEFAULT_SIZE = 7.0f;

        public int ScoreValue;

        public bool bIsFinalBoss = false;

        public override void Initialize()
        {
            base.Initialize();
            Scale = 0.01f;
            ModelType = ModelType.MODEL_INVALID;
            ShipSpeed = 1;
            CollisionSphere.Radius = DEFAULT_SIZE;
            Health = 5;
            // Velocity is in local space, and GameObject.Update rotates it by Orientation, so with
            // zero rotation this moves along -Z at ShipSpeed. It is not recomputed, so any
            // subclass that changes ShipSpeed must rebuild it.
            Velocity = new Vector3(0, 0, -ShipSpeed);
            ScoreValue = 100;
        }

        public override void Update(GameTime gameTime)
        {
            if (HasLeftScreen() == true)
            {
                // This only sets a flag; the AI and movement below still run this frame.
                bDestroy = true;
            }

            UpdateAI(gameTime);

            base.Update(gameTime);
        }

        public virtual void UpdateAI(GameTime gameTime)
        {
        }

        public virtual void TakeDamage(int DamageAmount, GameObject Projectile)
        {
            // Hits on a ship outside the camera's view do nothing, so an enemy cannot be killed
            // before it appears.
            if (GlobalManagers.CameraManager.IsPositionOnScreen(Position) == false)
            {
                return;
            }

            Health -= DamageAmount;
            if (Health <= 0)
            {
                bDestroy = true;
                // The explosion follows the dying ship; the cast expects SpawnParticleSystem to
                // return an instance of the type it was asked for.
                Explosion_ParticleSystem NewExplosion = (Explosion_ParticleSystem)GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Explosion_ParticleSystem), Position);
                NewExplosion.AttachedTo = this;
                // IsSubclassOf is true only for types derived from EnemyBoss, not for EnemyBoss
                // itself.
                if (this.GetType().IsSubclassOf(typeof(EnemyBoss)))
                {
                    NewExplosion.bIsLarge = true;
                }

                GlobalManagers.GameManager.SpawnPowerup(Position);
                GlobalManagers.SoundManager.OnEnemyKilled(this);
                GlobalManagers.GameManager.PlayerShip.RecordKill(this);
            }
            else
            {
                Sparks_ParticleSystem NewSparks = (Sparks_ParticleSystem)GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Sparks_ParticleSystem), Position);
                // Sparks follow the projectile rather than the ship.
                NewSparks.AttachedTo = Projectile;
                GlobalManagers.SoundManager.OnEnemyDamaged(this, Projectile);
            }
        }

        private bool HasLeftScreen()
        {
            // A ship inside or touching a sphere of twice the view radius around the camera's
            // look-at point always counts as in play.
            BoundingSphere CameraSphere = new BoundingSphere(GlobalManagers.CameraManager.LookAt, GlobalManagers.CameraManager.ViewRadius * 2);
            if (CameraSphere.Contains(CollisionSphere) != ContainmentType.Disjoint)
            {
                return false;
            }

            Vector3 Direction = this.Position - GlobalManagers.GameManager.PlayerShip.Position;
            float Length = Direction.Length();

            Direction.Normalize();
            // Outside that sphere, the ship has left only if it lies behind the player (negative
            // dot with the player's forward) and farther than one view radius; a ship still ahead
            // of the player is kept.
            if (Vector3.Dot(GlobalManagers.GameManager.PlayerShip.Orientation.Forward, Direction) < 0 && Length > GlobalManagers.CameraManager.ViewRadius)
            {
                return true;
            }

            return false;
        }

        public void Shoot(GameTime gameTime)
        {
            if (GlobalManagers.CameraManager.IsPositionOnScreen(Position) == false)
            {
                return;
            }

            Weapon.Shoot(gameTime);
        }

        public override void Draw()
        {
            // The draw test is looser than the removal test (2.2 radii, center point only), and it
            // records bIsOnScreen for other code.
            BoundingSphere CameraSphere = new BoundingSphere(GlobalManagers.CameraManager.LookAt, GlobalManagers.CameraManager.ViewRadius * 2.2f);
            if (CameraSphere.Contains(Position) == ContainmentType.Disjoint)
            {
                bIsOnScreen = false;
                return;
            }

            bIsOnScreen = true;
            base.Draw();
        }
    }
}
