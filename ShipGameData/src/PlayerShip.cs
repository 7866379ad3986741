/*
 * Controls the player's ship: lives, health, bombs, score and score multiplier. Weapon calls go to
 * a WeaponManager created in Initialize. A three-state machine gates damage, input and drawing. On
 * a death with lives left, the ship is pushed back 200 units and set to Spawning. Update moves it
 * to Invincible once it drifts into the on-screen safe region, and back to Idle after
 * INVINCIBLE_TIME. While not Idle, the ship blinks. Input code feeds SetVelocity each frame, and
 * SetPosition refuses moves that leave the safe region. RecordKill raises the multiplier as kills
 * pile up since the last death.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    public class PlayerShip : GameObject
    {
        //============================================================
        // Constants
        const float PLAYER_SPEED = 150f;
        /// <summary>
        /// With no input, PlayerVelocity is multiplied by this each call, so speed decays 150,
        /// 127.5, 108.4 and so on.
        /// </summary>
        const float PLAYER_DECELERATION = 0.85f;
        const float PLAYER_SIZE = 7f;
        /// <summary>
        /// Bank angle in degrees reached when the ship moves at PLAYER_SPEED.
        /// </summary>
        const float MAX_SHIFT_ROTATE = 35f;
        const int INVINCIBLE_TIME = 4000;
        /// <summary>
        /// Every 12 kills since the last death adds 1 to the score multiplier.
        /// </summary>
        const int SCORE_MOD_NUM_KILLS = 12;
        //============================================================
        public static Vector3 SPAWN_LOCATION = new Vector3(0, 4f, 0);


        
        //============================================================
        // State
        private enum State
        {
            Idle,
            Spawning,
            Invincible,
        }
        /// <summary>
        /// Idle is the only state in which the ship can be damaged or drawn steadily, and Spawning
        /// also blocks input.
        /// </summary>
        State CurState = State.Idle;
        //============================================================
        // Managers
        ShipGameData.Managers.WeaponManager WeaponManager = null;
        public int Health;
        public int Score;
        public int LevelAchieved;
        public int ScoreMultiplierAchieved;
        public int Lives;
        public int Bombs;
        public float ShipSpeed;
        public Vector3 PlayerVelocity;
        public HUD HUD;
        public ReticuleUIObject Reticule;
        //============================================================
        Shield Shield = null;
        //============================================================
        // Invincible Data
        int InvincibleTimer = 0;
        /// <summary>
        /// Counts milliseconds toward the next blink toggle; bDrawInvincible is the current blink
        /// phase.
        /// </summary>
        int InvincibleDrawTimer = 0;
        bool bDrawInvincible = true;
        //============================================================
        // Score Modifier
        public int ScoreModifier = 1;
        /// <summary>
        /// Kills since the last death; OnPlayerKilled resets it, which drops the multiplier back to
        /// 1 on the next kill.
        /// </summary>
        int CurrentKillCount = 0;
        //============================================================



        public override void Initialize()
        {
            base.Initialize();
            this.ModelType = ModelType.MODEL_PlayerShip;

            BaseTextureID = TextureType.TEXTURE_PlayerShip_Base;
            Scale = 1;
            Position.Y = 4;
            CollisionSphere.Radius = PLAYER_SIZE;

            WeaponManager = new ShipGameData.Managers.WeaponManager(this);

            // Health starts at the configured maximum, the same value AddHealth clamps to and
            // respawn restores.
            Health = GlobalManagers.GameManager.GameStats.Health_Player;

            Score = 0;
            LevelAchieved = 1;
            ScoreMultiplierAchieved = 1;

            Lives = 3;
            Bombs = 1;
            // A new HUD and reticule are built here and again in ResetPlayerForNewLevel.
            Reticule = new ReticuleUIObject();
            HUD = new HUD();

            ShipSpeed = PLAYER_SPEED;

            Shield = null;

            CurState = State.Idle;

            bDrawInvincible = true;
            InvincibleDrawTimer = 0;


            CurrentKillCount = 0;
            ScoreModifier = 1;
        }
        //============================================================
        // Draw
        public override void Draw()
        {
            // In Spawning or Invincible the ship is drawn only on alternate blink phases; in Idle
            // the flag is ignored.
            if (CurState != State.Idle && !bDrawInvincible)
            {
                return;
            }

            base.Draw();
        }
        //============================================================
        // Update
        public override void Update(GameTime gameTime)
        {
            // In Spawning, Velocity is left as OnPlayerKilled set it, so the ship drifts back
            // along -Z without player control.
            switch (CurState)
            {
                case State.Invincible:
                case State.Idle:
                    Velocity = PlayerVelocity;
                    break;
                case State.Spawning:
                    // The point tested is 25 units further along +Z, so control returns only once
                    // the ship is that far inside the safe region.
                    if (IsInSafeRegion(Position + new Vector3(0, 0, 25)))
                    {
                        // Health was set to 0 at death and is refilled only here, when the respawn
                        // completes.
                        Health = GlobalManagers.GameManager.GameStats.Health_Player;
                        CurState = State.Invincible;
                        InvincibleTimer = 0;
			            InvincibleDrawTimer = 0;
                    }
                    break;
            }

            switch (CurState)
            {
                case State.Invincible:
                case State.Spawning:
                    // The timer runs in both states, but entering Invincible resets it, so the
                    // 4000 ms counts from reaching the safe region.
                    InvincibleTimer += gameTime.ElapsedGameTime.Milliseconds;
                    if (InvincibleTimer >= INVINCIBLE_TIME)
                    {
                        CurState = State.Idle;
                        InvincibleTimer = 0;
                    }
                    InvincibleDrawTimer += gameTime.ElapsedGameTime.Milliseconds;
                    // The blink phase flips after more than 100 ms has built up, giving roughly a
                    // 100 ms on/off flash.
                    if (InvincibleDrawTimer > 100)
                    {
                        bDrawInvincible = !bDrawInvincible;
                        InvincibleDrawTimer = 0;
                    }
                    break;
            }
            

            // The base update runs after this frame's Velocity has been chosen above.
            base.Update(gameTime);
        }
        //============================================================
        // Load Content
        public override void LoadContent()
        {
            base.LoadContent();
        }
        //============================================================
        // ResetPlayerForNewLevel
        public void ResetPlayerForNewLevel()
        {
            HUD = new HUD();
            Reticule = new ReticuleUIObject();
        }



        //============================================================
        // Set Velocity
        public void SetVelocity(Vector2 Direction)
        {
            // Input is ignored while Spawning so the scripted drift is not overridden.
            if (CurState == State.Spawning)
            {
                return;
            }

            if (Direction.Equals(Vector2.Zero))
            {
                PlayerVelocity *= PLAYER_DECELERATION;
            }
            else
            {
                // Stick Y maps to world -Z: a direction of (0, 1) becomes (0, 0, -150). Direction
                // is not normalized, so the speed scales with its length.
                PlayerVelocity = new Vector3(Direction.X, 0, Direction.Y);
                PlayerVelocity.Z *= -1;
                PlayerVelocity *= ShipSpeed;
            }

            // Roll is reset each call and recomputed below only when there is sideways input; the
            // shield copies the ship's roll.
            ModelRotation.Z = 0;
            if (Shield != null)
            {
                Shield.ModelRotation.Z = ModelRotation.Z;
            }

            if (Direction.X != 0)
            {
                // Roll grows with speed: at 150 it is 35 degrees, and at 75 it is 17.5. Moving
                // right gives a negative roll, moving left a positive one.
                ModelRotation.Z = MathHelper.ToRadians(MAX_SHIFT_ROTATE * (PlayerVelocity.Length() / PLAYER_SPEED));
                if (Direction.X > 0)
                {
                    ModelRotation.Z *= -1;
                }

                if (Shield != null)
                {
                    Shield.ModelRotation.Z = ModelRotation.Z;
                }
            }
        }

        // Set the position of this player
        public override void SetPosition(Vector3 NewPosition)
        {
            // Spawning skips the check so the ship can be placed off-screen at respawn. Any other
            // move outside the region is dropped, and all motion and roll are stopped.
            if (CurState != State.Spawning && !IsInSafeRegion(NewPosition))
            {
                ModelRotation.Z = 0;
                if (Shield != null)
                {
                    Shield.ModelRotation.Z = 0;
                }
                PlayerVelocity = Vector3.Zero;  // Reset the velocity to prevent the player from flying off in one direction
                Velocity = Vector3.Zero;
                return;
            }

            base.SetPosition(NewPosition);
        }

        // Check if the specified location is in a valid, safe region
        public bool IsInSafeRegion(Vector3 TestPos)
        {
            // The safe rectangle is 1177 by 633 pixels, centred in the default screen size by
            // taking half the leftover width and height as its corner.
            int Width = 1177;
            int Height = 633;
            int x = (int)((Managers.UIManager.DEFAULT_SCREEN_WIDTH - Width) * 0.5f);
            int y = (int)((Managers.UIManager.DEFAULT_SCREEN_HEIGHT - Height) * 0.5f);
            Rectangle SafeRegion = new Rectangle(x, y, Width, Height);

            Vector2 Pos = GlobalManagers.CameraManager.WorldToScreenCoords(TestPos);
            // The tested pixel is shifted by +1 on each axis. XNA's Rectangle.Contains includes
            // the left and top edges and excludes the right and bottom.
            if (!SafeRegion.Contains((int)Pos.X + 1, (int)Pos.Y + 1))
                return false;

            return true;
        }
        //============================================================



        //============================================================
        // Shoot
        public void Shoot(GameTime gameTime)
        {
            WeaponManager.Shoot(gameTime);
        }
        //============================================================
        // GetActiveWeapon
        public Weapon GetActiveWeapon()
        {
            return WeaponManager.ActiveWeapon;
        }
        //============================================================
        // GetWeaponLevel
        public void GetWeaponLevels(out int StraightLevel, out int SpreadLevel, out int TrackLevel, out int RobotronLevel)
        {
            WeaponManager.GetWeaponLevels(out StraightLevel, out SpreadLevel, out TrackLevel, out RobotronLevel);
        }
        //============================================================
        // EnableShield
        public void EnableShield(bool bOn)
        {
            if (bOn)
            {
                // Re-enabling with a shield already present refills its health instead of spawning
                // a second one.
                if (Shield != null)
                {
                    Shield.Health = GlobalManagers.GameManager.GameStats.Health_Shield;
                }
                else
                {
                    Shield = GlobalManagers.ObjectManager.Spawn(typeof(Shield), Position) as Shield;
                    Shield.AttachedTo = this;
                }
            }
            else
            {
                // Turning the shield off only drops this ship's reference; the spawned shield
                // object is not removed here.
                Shield = null;
            }
        }
        //============================================================
        // EnableTargetting
        public void EnableTargetting(bool bOn)
        {
            Reticule.EnableTargetting(bOn);
        }
        //============================================================
        // TogglePowerWeaponMode
        public void TogglePowerWeaponMode()
        {
            WeaponManager.TogglePowerMode();
        }
        //============================================================
        // UpgradeCurrentWeapon
        public void UpgradeWeapon()
        {
            WeaponManager.ActiveWeapon.Upgrade();
        }
        //============================================================
        // CycleWeapon
        public void CycleWeapon(bool bCycleForward)
        {
            WeaponManager.CycleWeapon(bCycleForward);
        }
        //============================================================
        // DetonateBomb
        public void DetonateBomb()
        {
            // With no bombs left, the call does nothing: no effect and no sound.
            if (Bombs <= 0)
            {
                return;
            }

            Bombs--;

            // Spawn particle system
            GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Bomb_ParticleSystem), Position);

            // Spawn the bomb effect
            new BombEffect();

            // Play the sound
            GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_BombExplosion);
        }
        //============================================================
        // On Collision
        public override void OnCollision(GameObject HitObject)
        {
            // Collisions in Spawning or Invincible are ignored completely, so neither ship is
            // damaged and base.OnCollision is not called.
            if (CurState == State.Invincible || CurState == State.Spawning)
            {
                return;
            }

            // If it can kill this object then kill it
            if (HitObject.GetType().IsSubclassOf(typeof(EnemyBoss)) || HitObject is Enemy_AdvancedFighter)
            {
                    TakeDamage(999999, null);
            }
            else if (HitObject.GetType().IsSubclassOf(typeof(EnemyShip)))
            {
                ((EnemyShip)HitObject).TakeDamage(((EnemyShip)HitObject).Health * 2, null);
                // Ramming an ordinary enemy destroys it and costs half of maximum health. From
                // full health, a second ram leaves 0, which counts as death.
                TakeDamage(((int)(GlobalManagers.GameManager.GameStats.Health_Player * 0.5f)), null);
            }
            
            base.OnCollision(HitObject);
        }

        // Add Health
        public void AddHealth(int AmountToAdd)
        {
            Health += AmountToAdd;

            // Keeps health within 0 to the configured player maximum; for example, with a maximum
            // of 100, 90 + 30 becomes 100.
            Health = MathHelper.Clamp(Health, 0, GlobalManagers.GameManager.GameStats.Health_Player);
        }
        //============================================================
        // TakeDamage
        private void TakeDamage(int DamageAmount, Projectile Projectile)
        {
            if (CurState == State.Invincible || CurState == State.Spawning)
            {
                return;
            }

            // Collision damage arrives with a null projectile, so only projectile hits spawn
            // sparks and play the damage sound below.
            Health -= DamageAmount;

            if (Health <= 0)
            {
                // Die
                OnPlayerKilled();
                return;
            }

            // Spawn the sparks particle effect at the point of collision
            if (Projectile != null)
            {
                var ParticleSystemSpawned = GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Sparks_ParticleSystem), Position) as Sparks_ParticleSystem;
                // The sparks follow the projectile and spray away from its heading.
                ParticleSystemSpawned.AttachedTo = Projectile;

                // Play the ship damaged sound
                GlobalManagers.SoundManager.OnEnemyDamaged(this, Projectile);
            }
        }

        
        // On Hit By Projectile
        public void OnHitByProjectile(GameObject Shooter, Projectile Projectile)
        {
            // Projectiles hurt the ship only when Idle. When a shield exists, it takes all of the
            // damage instead of the ship.
            if (CurState != State.Idle)
            {
                // Do not damage player if they are not idle
                return;
            }

            if (Shield != null)
            {
                Shield.AbsorbDamage(Projectile.Damage);
            }
            else
            {
                TakeDamage(Projectile.Damage, Projectile);
            }
        }
        //============================================================
        // FireMissile
        public void FireMissile(EnemyShip Target)
        {
            // The missile starts at the ship's position, facing the ship's rotation, and homes on
            // the given enemy.
            Missile TheMissile = GlobalManagers.ObjectManager.Spawn(typeof(Missile), Position) as Missile;
            TheMissile.Target = Target;
            TheMissile.Shooter = this;
            TheMissile.Rotation = Rotation;
        }
        //============================================================
        // OnPlayerKilled
        private void OnPlayerKilled()
        {
            // Spawn explosion
            GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Explosion_ParticleSystem), Position);

            // Play the death sound
            GlobalManagers.SoundManager.OnEnemyKilled(this);

            // Respawn if we still have lives
            Lives--;
            // Lives start at 3, so the third death ends the game, with lives clamped to 0.
            if (Lives <= 0)
            {
                Lives = 0;
                GlobalManagers.GameManager.OnGameOver();
            }
            else
            {
                // Notify the weapon manager
                WeaponManager.OnPlayerKilled();

                // Change to spawning state
                CurState = State.Spawning;
                SetPosition(Position + new Vector3(0, 0, 200.0f));
                // This drift carries the ship back toward the play area until Update sees it
                // inside the safe region.
                Velocity = new Vector3(0, 0, -75);
                Health = 0;
                CurrentKillCount = 0;
            }
        }
        //============================================================
        // RecordKill
        public void RecordKill(EnemyShip KilledEnemy)
        {
            // Increment kill count and recalculate score modifier
            CurrentKillCount++;
            // Integer division: kills 1 to 11 give x1, the 12th to 23rd give x2, and the 24th
            // gives x3.
            ScoreModifier = (CurrentKillCount / SCORE_MOD_NUM_KILLS) + 1;


            // Record the high score modifier achieved
            if (ScoreModifier > ScoreMultiplierAchieved)
            {
                ScoreMultiplierAchieved = ScoreModifier;
            }

            // Calculate new score with multiplier
            Score += (KilledEnemy.ScoreValue * ScoreModifier);

            // Victory
            if (KilledEnemy != null && KilledEnemy.GetType().IsSubclassOf(typeof(EnemyShip)) && KilledEnemy.bIsFinalBoss)
            {
                GlobalManagers.GameManager.bQueueVictory = true;
            }
        }
        //============================================================
    }
}
