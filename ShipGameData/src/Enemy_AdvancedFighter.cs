/*
 * Boss enemy that loops through a fixed state machine instead of following a flight pattern. It
 * glides to a point under the upper centre of the screen and releases alternating rockets for two
 * seconds. It then flies off and makes a strafing pass from the right and then one from the left
 * while firing a player-tracking gun, before reappearing above the screen and starting again.
 * Update advances the machine once per frame, and two weapons are held: the rocket launcher used
 * while hovering and the tracking weapon in Weapon used during the passes. TakeDamage attaches and
 * enlarges a smoke particle system as health falls, and OnDestroy shuts it down.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using ShipGameData.Weapons;

namespace ShipGameData
{
    /// <summary>
    /// Unlike all the other enemies, this one doesn't use a pattern.
    /// It has seemingly random patterns of attack, though at set places in the level.
    /// </summary>
    public class Enemy_AdvancedFighter : EnemyShip
    {
        /// <summary>
        /// States run in the order GetToScreenCenter, PreFlyBy, FlyByFromRight, FlyByFromRightIdle,
        /// FlyByFromLeft, FlyByFromLeftIdle, then back to GetToScreenCenter; the two non-Idle
        /// fly-by states last a single frame, placing the ship and handing straight over.
        /// </summary>
        private enum AIState
        {
            AI_GetToScreenCenter,
            AI_PreFlyBy,
            AI_FlyByFromRight,
            AI_FlyByFromRightIdle,
            AI_FlyByFromLeft,
            AI_FlyByFromLeftIdle
        };

        private AIState State;

        /// <summary>
        /// Fraction of viewport height used as the screen row for both strafing passes; with a
        /// 720-pixel-high viewport the passes run along screen y = 108.
        /// </summary>
        private const float SCREEN_Y_PLANE = 0.15f;

        /// <summary>
        /// Milliseconds added every Update and zeroed only when the ship reaches the centre point,
        /// so PreFlyBy's two-second window is measured from arrival.
        /// </summary>
        private int ElapsedTime;

        /// <summary>
        /// Screen pixel at half width and a quarter height, fixed from the viewport size at
        /// Initialize; for 1280x720 it is (640, 180). It is converted to world coordinates each
        /// time it is used.
        /// </summary>
        private Point ScreenOrigin;

        private EnemyWeapon_RocketLauncher RocketLauncher;

        /// <summary>
        /// Starts false, so the first rocket goes out at +45 degrees; each hovering frame flips it,
        /// so the angles alternate.
        /// </summary>
        private bool bFireLeft;

        /// <summary>
        /// Base speed for tracking-gun shots during the passes; each shot has a random 0 to 79
        /// taken off it.
        /// </summary>
        private const float BULLET_SPEED = 250f;
        /// <summary>
        /// Health fractions that step up the smoke effect in TakeDamage.
        /// </summary>
        private const float DAMAGE_STAGE_1 = 0.75f;
        private const float DAMAGE_STAGE_2 = 0.5f;
        private const float DAMAGE_STAGE_3 = 0.25f;

        private Smoke_ParticleSystem ParticleSystem;

        public override void Initialize()
        {
            base.Initialize();

            Scale = 25.0f;
            this.ModelType = ModelType.MODEL_AdvancedFighterShip;
            BaseTextureID = TextureType.TEXTURE_AdvancedFighter;

            ShipSpeed = 350f;

            CollisionSphere.Radius = 7f;
            Health = GlobalManagers.GameManager.GameStats.Health_AdvancedFighter;

            // AI Stuff
            State = AIState.AI_GetToScreenCenter;
            ElapsedTime = 0;

            float Y = GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * 0.25f;
            float X = GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * 0.5f;
            ScreenOrigin = new Point((int)X, (int)Y);

            // The hover state calls Shoot every frame, so the launcher's own rate of fire decides
            // whether a rocket actually leaves.
            RocketLauncher = new EnemyWeapon_RocketLauncher();
            RocketLauncher.AssignOwner(this);
            RocketLauncher.SetRateOfFire(1000f);

            // The tracking weapon becomes Weapon, whose last shot is re-tuned after each Shoot
            // call in the passes; it targets the player ship and leads it.
            Weapon = new EnemyWeapon_Track();
            Weapon.AssignOwner(this);
            ((EnemyWeapon_Track)Weapon).Target = GlobalManagers.GameManager.PlayerShip;
            ((EnemyWeapon_Track)Weapon).bLeadTarget = true;
            ((EnemyWeapon_Track)Weapon).RandRateOfFireModifier = 50;
            ((EnemyWeapon_Track)Weapon).RateOfFire_Base = 100;

            // Creating this ship replaces the level music with the boss track.
            GlobalManagers.SoundManager.StopLevelMusic();
            GlobalManagers.SoundManager.StartLevelMusic(SoundID.SOUND_Track1_Boss);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            ElapsedTime += gameTime.ElapsedGameTime.Milliseconds;

            switch (State)
            {
                case AIState.AI_GetToScreenCenter:
                    {
                        // The target is recomputed from the screen point every frame, and Diff.Y
                        // is zeroed before normalising, so the ship moves only in X and Z at a
                        // quarter of ShipSpeed, 87.5 at the default 350.
                        Vector3 Dest = GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenOrigin);

                        Vector3 Diff = Dest - Position;

                        if (Diff.Length() > 10)
                        {
                            Diff.Y = 0;
                            Diff.Normalize();

                            Velocity = Diff * ShipSpeed * 0.25f;
                        }
                        else
                        {
                            // Arrival zeroes ElapsedTime and stops the ship, so the hover begins a
                            // fresh two-second rocket phase.
                            ElapsedTime = 0;
                            State = AIState.AI_PreFlyBy;
                            Velocity = Vector3.Zero;
                        }
                        break;
                    }
                    
                case AIState.AI_PreFlyBy:
                    {
                        // After 2000 ms the ship moves along -Z at full speed and switches to the
                        // right-hand pass once it is more than 300 units from the world point
                        // under ScreenOrigin; before that it stays still and fires rockets.
                        if (ElapsedTime > 2000)
                        {
                            Velocity = new Vector3(0, 0, -ShipSpeed);

                            Vector3 ScrollDepthPos = GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenOrigin);
                            if (Vector3.Distance(Position, ScrollDepthPos) > 300)
                            {
                                State = AIState.AI_FlyByFromRight;
                            }
                        }
                        else
                        {
                            // Offsets and angles are rebuilt every frame, so the launcher holds
                            // exactly one launch point at the current alternating angle.
                            RocketLauncher.LaunchOffests.Clear();
                            RocketLauncher.LaunchAngles.Clear();

                            if (bFireLeft)
                            {
                                RocketLauncher.LaunchOffests.Add(new Vector3(0, 0, 0));
                                RocketLauncher.LaunchAngles.Add(-45f);
                                bFireLeft = false;
                            }
                            else
                            {
                                RocketLauncher.LaunchOffests.Add(new Vector3(0, 0, 0));
                                RocketLauncher.LaunchAngles.Add(45f);
                                bFireLeft = true;
                            }

                            // The most recent rocket is slowed to speed 100 and given rotation
                            // rate 300; the cast requires the launcher's shots to be Missile
                            // objects.
                            RocketLauncher.Shoot(gameTime);
                            if (RocketLauncher.LastFiredShot != null)
                            {
                                RocketLauncher.LastFiredShot.Speed = 100;
                                ((Missile)RocketLauncher.LastFiredShot).RotationRate = 300;
                            }
                        }
                        break;
                    }
                    
                case AIState.AI_FlyByFromRight:
                    {
                        // Places the ship off the right edge, at 1.5 times the viewport width on
                        // the SCREEN_Y_PLANE row, turns it 90 degrees about Y, sets a -Z velocity
                        // and hands over to the idle state in the same frame.
                        float Y = GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * SCREEN_Y_PLANE;
                        float X = GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * 1.5f;
                        Vector3 WorldCoords = GlobalManagers.CameraManager.ScreenToWorldCoords(new Point((int)X, (int)Y));

                        SetPosition(WorldCoords);
                        Rotation.Y = MathHelper.ToRadians(90f);
                        Velocity = new Vector3(0, 0, -ShipSpeed);

                        State = AIState.AI_FlyByFromRightIdle;
                        break;
                    }
                    
                case AIState.AI_FlyByFromRightIdle:
                    // Fires the tracking weapon every frame of the pass; whether a new shot
                    // appears is left to the weapon.
                    Shoot(gameTime);
                    // So we have just fired, Track weapon should of had done this, so lets modify the speed.
                    if (Weapon.LastFiredShot != null)
                    {
                        // Slow them down so they can be dodged!
                        Weapon.LastFiredShot.Speed = BULLET_SPEED;
                        // Random.Next(0, 80) returns 0 to 79, so shot speed lies between 171 and
                        // 250; for a roll of 30 it is 220, and whatever velocity the weapon gave
                        // the shot is overwritten with (0, 0, -220).
                        Weapon.LastFiredShot.Speed -= GlobalManagers.RandClass.Next(0, 80);
                        Weapon.LastFiredShot.Velocity = new Vector3(0, 0, -Weapon.LastFiredShot.Speed);
                    }

                    {
                        float Y = GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * SCREEN_Y_PLANE;
                        float X = 0;
                        Vector3 WorldCoords = GlobalManagers.CameraManager.ScreenToWorldCoords(new Point((int)X, (int)Y));

                        // The pass ends once the ship is more than 300 units from the world point
                        // at the screen's left edge and its world X is negative.
                        if (Vector3.Distance(Position, WorldCoords) > 300 &&
                            Position.X < 0)
                        {
                            State = AIState.AI_FlyByFromLeft;
                        }
                    }
                    break;

                case AIState.AI_FlyByFromLeft:
                    {
                        float Y = GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * SCREEN_Y_PLANE;
                        // Mirrors the right-hand setup: the ship starts half a viewport width off
                        // the left edge, turned -90 degrees.
                        float X = -GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * 0.5f;
                        Vector3 WorldCoords = GlobalManagers.CameraManager.ScreenToWorldCoords(new Point((int)X, (int)Y));

                        SetPosition(WorldCoords);
                        Rotation.Y = MathHelper.ToRadians(-90f);
                        Velocity = new Vector3(0, 0, -ShipSpeed);

                        State = AIState.AI_FlyByFromLeftIdle;
                        break;
                    }
                    
                case AIState.AI_FlyByFromLeftIdle:
                    Shoot(gameTime);
                    // So we have just fired, Track weapon should of had done this, so lets modify the speed.
                    if (Weapon.LastFiredShot != null)
                    {
                        // Slow them down so they can be dodged!
                        Weapon.LastFiredShot.Speed = BULLET_SPEED;
                        Weapon.LastFiredShot.Speed -= GlobalManagers.RandClass.Next(0, 80);
                        Weapon.LastFiredShot.Velocity = new Vector3(0, 0, -Weapon.LastFiredShot.Speed);
                    }

                    {
                        float Y = GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * SCREEN_Y_PLANE;
                        float X = GlobalManagers.Graphics.GraphicsDevice.Viewport.Width;
                        Vector3 WorldCoords = GlobalManagers.CameraManager.ScreenToWorldCoords(new Point((int)X, (int)Y));

                        // Once more than 300 units from the right-edge point with positive world
                        // X, the ship is moved a quarter viewport height above the top edge at
                        // centre width and faced forward again; its -Z velocity remains until
                        // GetToScreenCenter replaces it on the next frame.
                        if (Vector3.Distance(Position, WorldCoords) > 300 &&
                            Position.X > 0)
                        {
                            Y = -GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * 0.25f;
                            X = GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * 0.5f;
                            WorldCoords = GlobalManagers.CameraManager.ScreenToWorldCoords(new Point((int)X, (int)Y));

                            SetPosition(WorldCoords);
                            Rotation.Y = MathHelper.ToRadians(0);
                            State = AIState.AI_GetToScreenCenter;
                        }
                    }
                    break;
            }
        }

        public override void TakeDamage(int DamageAmount, GameObject Projectile)
        {
            base.TakeDamage(DamageAmount, Projectile);

            // Percent is current health over the starting health from GameStats; with 1000
            // starting health, 600 gives 0.6 and spawns smoke, 400 gives 0.4 and sets its end
            // scale to 20, and 200 gives 0.2 and sets it to 35.
            float Percent = (float)Health / GlobalManagers.GameManager.GameStats.Health_AdvancedFighter;
            if (Percent < DAMAGE_STAGE_3)
            {
                // Damaged
                if (ParticleSystem != null)
                {
                    ParticleSystem.ScaleEnd = 35f;
                }
            }
            else if (Percent < DAMAGE_STAGE_2)
            {
                if (ParticleSystem != null)
                {
                    ParticleSystem.ScaleEnd = 20f;
                }
            }
            else if (Percent < DAMAGE_STAGE_1)
            {
                // Smoke is created only in the 0.5 to 0.75 band and attached to the ship; the
                // lower bands only enlarge a system that already exists.
                if (ParticleSystem == null)
                {
                    ParticleSystem = GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Smoke_ParticleSystem), Position) as Smoke_ParticleSystem;
                    ParticleSystem.AttachedTo = this;
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // The smoke is attached to the ship, so it is shut down along with it.
            if (ParticleSystem != null)
            {
                ParticleSystem.ShutDown();
            }
        }
    }
}
