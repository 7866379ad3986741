/*
 * The base weapon carried by a ship. It keeps a fire-rate cooldown, a weapon level and a
 * power-mode flag. EvalWeapon maps the type, level and power mode to a weapon ID and a sound. Base
 * Shoot fires nothing; it only reports whether the cooldown has elapsed. The FireShot overloads
 * spawn a projectile through the object manager, turn it relative to the owner's yaw and set its
 * damage from the game stats, chosen by the owner's class and the projectile's class. AssignOwner
 * must be called before any FireShot, because Owner is dereferenced there.
 */
using System;
using Microsoft.Xna.Framework;

namespace ShipGameData
{
    public class Weapon
    {
        /// <summary>
        /// Init is virtual and called from the base constructor, so a subclass's override runs
        /// before that subclass's constructor body does.
        /// </summary>
        public Weapon()
        {
            Init();
        }

        public void AssignOwner(GameObject OwnerObject)
        {
            Owner = OwnerObject;
        }

        public void SetRateOfFire(float NewRate)
        {
            FireRate_InMS = NewRate;
        }

        public virtual void Init()
        {
            // Plain Projectile is the class that the two-argument FireShot spawns unless a
            // subclass's Init replaces it.
            ProjectileClass = typeof(Projectile);
            SoundID = SoundID.SOUND_Invalid; 
        }

        /// <summary>
        /// Flips power mode and then recomputes the ID and sound, since both depend on bIsPower.
        /// </summary>
        public virtual void TogglePowerMode()
        {
            if (bIsPower)
            {
                bIsPower = false;
            }
            else
            {
                bIsPower = true; 
            }
            EvalWeapon();
        }

        public bool IsInPowerMode()
        {
            return bIsPower;
        }

        public WeaponLevel GetWeaponLevel()
        {
            return Level; 
        }

        /// <summary>
        /// Moves the level up one step and stops at level 4. EvalWeapon runs even when nothing
        /// changed.
        /// </summary>
        public virtual void Upgrade()
        {
            switch (Level)
            {
                case WeaponLevel.WEAPON_LEVEL_1:
                    {
                        Level = WeaponLevel.WEAPON_LEVEL_2;
                    }
                    break;
                case WeaponLevel.WEAPON_LEVEL_2:
                    {
                        Level = WeaponLevel.WEAPON_LEVEL_3;
                    }
                    break;
                case WeaponLevel.WEAPON_LEVEL_3:
                    {
                        Level = WeaponLevel.WEAPON_LEVEL_4;
                    }
                    break;
                case WeaponLevel.WEAPON_LEVEL_4:
                    {
                    }
                    break;
            }

            EvalWeapon();
        }

        public virtual bool Shoot(GameTime gameTime)
        {
            // Cleared on every call, so after Shoot, LastFiredShot is non-null only if a FireShot
            // follows in the same call chain.
            LastFiredShot = null;

            // The timer counts up only while it is below the rate. Example: with a 200 ms rate and
            // 16 ms frames, the timer reaches 208 after 13 calls, and the 14th call returns true
            // and resets it to 0. The timer also starts at 0, so the first shot waits a full rate
            // interval.
            if (TimeSinceProjectileFired < FireRate_InMS) 
            {
                 // Milliseconds is the millisecond part of the TimeSpan (0 to 999), not the total
                 // elapsed time.
                 TimeSinceProjectileFired += gameTime.ElapsedGameTime.Milliseconds;
                return false;
            }

            TimeSinceProjectileFired = 0.0f;

            return true; 
        }

        /// <summary>
        /// Type is read here but never assigned in this class. A type or level outside these cases
        /// leaves ID and SoundID as they were.
        /// </summary>
        protected void EvalWeapon()
        {
            switch (Type)
            {
                case WeaponType.WEAPON_TYPE_1:
                    {
                        switch (Level)
                        {
                            case WeaponLevel.WEAPON_LEVEL_1:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_1_1_P : WeaponID.WEAPON_1_1_W;
                                    SoundID = SoundID.SOUND_StraightShot_Level1;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_2:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_1_2_P : WeaponID.WEAPON_1_2_W;
                                    SoundID = SoundID.SOUND_StraightShot_Level2;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_3:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_1_3_P : WeaponID.WEAPON_1_3_W;
                                    SoundID = SoundID.SOUND_StraightShot_Level3;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_4:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_1_4_P : WeaponID.WEAPON_1_4_W;
                                    SoundID = SoundID.SOUND_StraightShot_Level4;
                                }
                                break;
                        }
                    }
                    break;
                case WeaponType.WEAPON_TYPE_2:
                    {
                        switch (Level)
                        {
                            case WeaponLevel.WEAPON_LEVEL_1:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_2_1_P : WeaponID.WEAPON_2_1_W;
                                    SoundID = SoundID.SOUND_SpreadShot_Level1;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_2:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_2_2_P : WeaponID.WEAPON_2_2_W;
                                    SoundID = SoundID.SOUND_SpreadShot_Level2;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_3:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_2_3_P : WeaponID.WEAPON_2_3_W;
                                    SoundID = SoundID.SOUND_SpreadShot_Level3;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_4:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_2_4_P : WeaponID.WEAPON_2_4_W;
                                    SoundID = SoundID.SOUND_SpreadShot_Level4;
                                }
                                break;
                        }
                    }
                    break;
                case WeaponType.WEAPON_TYPE_3:
                    {
                        switch (Level)
                        {
                            case WeaponLevel.WEAPON_LEVEL_1:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_3_1_P : WeaponID.WEAPON_3_1_W;
                                    SoundID = SoundID.SOUND_TrackShot_Level1;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_2:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_3_2_P : WeaponID.WEAPON_3_2_W;
                                    SoundID = SoundID.SOUND_TrackShot_Level2;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_3:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_3_3_P : WeaponID.WEAPON_3_3_W;
                                    SoundID = SoundID.SOUND_TrackShot_Level3;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_4:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_3_4_P : WeaponID.WEAPON_3_4_W;
                                    SoundID = SoundID.SOUND_TrackShot_Level4;
                                }
                                break;
                        }
                    }
                    break;
                case WeaponType.WEAPON_TYPE_4:
                    {
                        switch (Level)
                        {
                            case WeaponLevel.WEAPON_LEVEL_1:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_4_1_P : WeaponID.WEAPON_4_1_W;
                                    SoundID = SoundID.SOUND_RTShot_Level1;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_2:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_4_2_P : WeaponID.WEAPON_4_2_W;
                                    SoundID = SoundID.SOUND_RTShot_Level2;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_3:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_4_3_P : WeaponID.WEAPON_4_3_W;
                                    SoundID = SoundID.SOUND_RTShot_Level3;
                                }
                                break;
                            case WeaponLevel.WEAPON_LEVEL_4:
                                {
                                    ID = bIsPower ? WeaponID.WEAPON_4_4_P : WeaponID.WEAPON_4_4_W;
                                    SoundID = SoundID.SOUND_RTShot_Level4;
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The offset is added in world space, without rotating it by the owner's orientation. The
        /// projectile's yaw is the owner's yaw plus Degrees. Only the most recent shot is kept in
        /// LastFiredShot, so a spread of several calls keeps only the last one.
        /// </summary>
        public virtual void FireShot(float Degrees, Vector3 Offset, Type ClassType)
        {
            Vector3 Position = Owner.Position + Offset;
            Projectile Shot = GlobalManagers.ObjectManager.Spawn(ClassType, Position) as Projectile;
            Shot.Rotation.Y = Owner.Rotation.Y;
            Shot.Rotation.Y += MathHelper.ToRadians(Degrees);
            Shot.Shooter = Owner;
            LastFiredShot = Shot; 

            SetDamage(Shot); 
        }

        /// <summary>
        /// Spawns the class chosen in Init, or a subclass's override of it.
        /// </summary>
        public virtual void FireShot(float Degrees, Vector3 Offset)
        {
            FireShot(Degrees, Offset, ProjectileClass);
        }
        /// <summary>
        /// Turns a direction into a signed yaw offset from the owner's forward. The angle from Acos
        /// is always 0 to 180 degrees, so the side comes from the dot with Right: a shot on the
        /// right side gets a negative angle. Example: a unit direction straight to the right gives
        /// a cosine of 0, which is 90 degrees, and so -90.
        /// </summary>
        public virtual void FireShot(Vector3 ShotOrientation, Vector3 ShotOffset)
        {
            bool IsPositive = false;
            if(Vector3.Dot(Owner.Orientation.Right, ShotOrientation) > 0)
            {
                IsPositive = true;
            }
            // Acos gives 0 to 180 degrees and needs a unit vector; a dot product that rounding puts
            // slightly outside -1 to 1 would yield NaN, so it is clamped.
            float CosTheta = MathHelper.Clamp(Vector3.Dot(Owner.Orientation.Forward, ShotOrientation), -1.0f, 1.0f);
            float RadianAngle = (float)Math.Acos(CosTheta);
            float AngleToReachTarget = 0.0f;

            if(IsPositive)
            {
                AngleToReachTarget = -MathHelper.ToDegrees(RadianAngle); 
            }
            else
            {
                AngleToReachTarget = MathHelper.ToDegrees(RadianAngle);
            }
            FireShot(AngleToReachTarget, ShotOffset);
        }

        /// <summary>
        /// The boss check uses IsSubclassOf, so it applies only to classes derived from EnemyBoss
        /// and not to EnemyBoss itself. The player check matches only the exact PlayerShip type.
        /// Every other owner gets the plain enemy damage. For the player, a projectile class that
        /// isn't one of the four listed keeps whatever Damage it had.
        /// </summary>
        private void SetDamage(Projectile Shot)
        {
            if (Owner.GetType().IsSubclassOf(typeof(EnemyBoss)))
            {
                Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_EnemyBossShot;
            }
            else if (Owner.GetType() == typeof(PlayerShip))
            {
                if (bIsPower)
                {
                    if (Shot.GetType() == typeof(StraightBullet))
                    {
                        Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_Straight_P;
                    }
                    else if (Shot.GetType() == typeof(SpreadBullet))
                    {
                        Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_Spread_P;
                    }
                    else if (Shot.GetType() == typeof(TrackBullet))
                    {
                        Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_Track_P;
                    }
                    else if (Shot.GetType() == typeof(RTBullet))
                    {
                        Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_RT_P;
                    }
                }
                else
                {
                    if (Shot.GetType() == typeof(StraightBullet))
                    {
                        Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_Straight_W;
                    }
                    else if (Shot.GetType() == typeof(SpreadBullet))
                    {
                        Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_Spread_W;
                    }
                    else if (Shot.GetType() == typeof(TrackBullet))
                    {
                        Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_Track_W;
                    }
                    else if (Shot.GetType() == typeof(RTBullet))
                    {
                        Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_RT_W;
                    }
                }
            }
            else
            {
                Shot.Damage = GlobalManagers.GameManager.GameStats.BulletDamage_EnemyShot;
            }
        }


        /// <summary>
        /// The state that EvalWeapon reads and writes: ID and SoundID are derived from Type, Level
        /// and bIsPower.
        /// </summary>
        protected WeaponID ID;
        protected WeaponType Type;
        protected WeaponLevel Level;
        protected bool bIsPower;
        protected float FireRate_InMS;

        /// <summary>
        /// Milliseconds gathered since the last shot; Shoot compares it with FireRate_InMS.
        /// </summary>
        protected float TimeSinceProjectileFired;

        protected GameObject Owner; 
        protected Type ProjectileClass;
        protected SoundID SoundID;
        /// <summary>
        /// Set by FireShot and cleared at the start of each Shoot, so callers can read the
        /// projectile just spawned.
        /// </summary>
        public Projectile LastFiredShot;
    }
}
