/*
 * The player's tracking weapon. Each time the base Shoot allows a shot, it rebuilds a
 * nearest-first list of on-screen enemy ships and missiles around the owner, then fires aimed
 * shots at them. Power mode fires one shot per allowed shot at the nearest target, and the
 * interval shrinks per level from 100 to 40 ms. Wide mode fires at the nearest two to five
 * targets, depending on weapon ID, at a fixed 100 ms. With no target, index 0 falls back to a
 * straight shot with its own sound. The repeating lock-on sound plays on a separate timer only
 * while targets exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData.Weapons
{
    public class WeaponTrack : Weapon
    {
        //============================================================
        // Constants
        const float LEVEL_1_FIRE_RATE_P = 100f;
        const float LEVEL_2_FIRE_RATE_P = 80f;
        const float LEVEL_3_FIRE_RATE_P = 60f;
        const float LEVEL_4_FIRE_RATE_P = 40f;
        const float FIRE_RATE_W = 100f;
        /// <summary>
        /// Milliseconds between repeats of the tracking sound, matched to each power level.
        /// </summary>
        const int SOUND_PLAY_RATE_1 = 100;
        const int SOUND_PLAY_RATE_2 = 90;
        const int SOUND_PLAY_RATE_3 = 80;
        const int SOUND_PLAY_RATE_4 = 70;
        //============================================================



        //============================================================
        // Variables
        int FireStage = 0;
        /// <summary>
        /// Targets sorted nearest-first by distance to the owner. Kept between calls because
        /// PlaySound and FireShot read it.
        /// </summary>
        List<GameObject> Targets = null;
        Type StraightProjectileClass = null;
        SoundID StraightShotSound;
        Vector3 FIRE_OFFSET = new Vector3(0, 0, 0);
        int ElapsedTime_SoundPlayed = 0;
        int SoundPlayRateMS = SOUND_PLAY_RATE_1;
        //============================================================



        //============================================================
        // WeaponTrack - Init
        public override void Init()
        {
            base.Init();

            StraightProjectileClass = typeof(TrackBullet);
            ProjectileClass = typeof(TrackBullet);
            StraightShotSound = SoundID.SOUND_TrackShot_Level1;
            this.SoundID = SoundID.SOUND_TrackShot_Level1;

            Targets = new List<GameObject>();

            // Track shot will always look the same
            Type = WeaponType.WEAPON_TYPE_3;
            Level = WeaponLevel.WEAPON_LEVEL_1;
            // A new tracking weapon starts in power mode, so it begins at the level-1 power rates.
            bIsPower = true;
            EvalWeapon();
            TimeSinceProjectileFired = 0;
            FireRate_InMS = LEVEL_1_FIRE_RATE_P;
            FireStage = 0;
            SoundPlayRateMS = SOUND_PLAY_RATE_1;
        }
        //============================================================
        // WeaponTrack - Upgrade
        public override void Upgrade()
        {
            base.Upgrade();
            // Both the rate and the sound interval depend on Level, so they are recomputed after
            // the base changes the level.
            UpdateFireRate();
        }
            //============================================================



            //============================================================
            // WeaponTrack - Shoot
            public override bool Shoot(GameTime gameTime)
        {
            // Sound runs before the fire check, so its timer advances on every call. It uses the
            // targets from the last shot actually fired.
            PlaySound(gameTime);

            bool bFiredShot = base.Shoot(gameTime);

            if (!bFiredShot)
            {
                return false;
            }

            // Targets are refreshed only when a shot is actually due, not on every call.
            AcquireTargets();

            if (bIsPower)
            {
                HandlePowerShot(gameTime);
            }
            else
            {
                HandleWideShot(gameTime);
            }

            return true;
        }
        //============================================================
        // WeaponTrack - HandlePower
        private void HandlePowerShot(GameTime gameTime)
        {
            switch (ID)
            {
                case WeaponID.WEAPON_3_1_P:
                    FireShotTowardsTarget(0);
                    break;
                case WeaponID.WEAPON_3_2_P:
                    switch (FireStage)
                    {
                        case 0:
                            FireShotTowardsTarget(0);
                            FireStage = 1;
                            break;
                        case 1:
                            FireShotTowardsTarget(0);
                            FireStage = 0;
                            break;
                    }
                    break;
                case WeaponID.WEAPON_3_3_P:
                    switch (FireStage)
                    {
                        case 0:
                            FireShotTowardsTarget(0);
                            FireStage = 1;
                            break;
                        case 1:
                            FireShotTowardsTarget(0);
                            FireStage = 2;
                            break;
                        case 2:
                            FireShotTowardsTarget(0);
                            FireStage = 0;
                            break;
                    }
                    break;
                case WeaponID.WEAPON_3_4_P:
                    switch (FireStage)
                    {
                        case 0:
                            FireShotTowardsTarget(0);
                            FireStage = 1;
                            break;
                        case 1:
                            FireShotTowardsTarget(0);
                            FireStage = 2;
                            break;
                        case 2:
                            FireShotTowardsTarget(0);
                            FireStage = 3;
                            break;
                        case 3:
                            FireShotTowardsTarget(0);
                            FireStage = 0;
                            break;
                    }
                    break;
            }
        }
        //============================================================
        // WeaponTrack - HandleWideShot
        private void HandleWideShot(GameTime gameTime)
        {
            // Each step up in level adds one more target. Indexes past the end of the list fire
            // nothing, apart from the straight fallback at index 0.
            switch (ID)
            {
                case WeaponID.WEAPON_3_1_W:
                    FireShotTowardsTarget(0);
                    FireShotTowardsTarget(1);
                    break;
                case WeaponID.WEAPON_3_2_W:
                    FireShotTowardsTarget(0);
                    FireShotTowardsTarget(1);
                    FireShotTowardsTarget(2);
                    break;
                case WeaponID.WEAPON_3_3_W:
                    FireShotTowardsTarget(0);
                    FireShotTowardsTarget(1);
                    FireShotTowardsTarget(2);
                    FireShotTowardsTarget(3);
                    break;
                case WeaponID.WEAPON_3_4_W:
                    FireShotTowardsTarget(0);
                    FireShotTowardsTarget(1);
                    FireShotTowardsTarget(2);
                    FireShotTowardsTarget(3);
                    FireShotTowardsTarget(4);
                    break;
            }
        }
        //============================================================



        //============================================================
        // WeaponTrack - AcquireTargets
        public virtual void AcquireTargets()
        {
            List<GameObject> Enemies;
            // Get the enemies as well as the missiles
            GlobalManagers.ObjectManager.GetObjectsByClass(typeof(EnemyShip), out Enemies);
            {
                List<GameObject> MissileList;
                // Missile objects join the enemy ships as candidates, so missiles can be tracked
                // and shot down.
                GlobalManagers.ObjectManager.GetObjectsByClass(typeof(Missile), out MissileList);

                for (int Index = 0; Index < MissileList.Count; ++Index)
                {
                    Enemies.Add(MissileList[Index]);
                }
            }

            Targets.Clear();
            for (int Index = 0; Index < Enemies.Count; ++Index)
            {
                // Off-screen objects are never targeted.
                if (GlobalManagers.CameraManager.IsPositionOnScreen(Enemies[Index].Position))
                {
                    bool bInsertedObject = false;

                    // Insertion sort: a candidate goes before the first target farther from the
                    // owner, and ties go after. For distances 30, 10, 20 the list goes [30], then
                    // [10, 30], then [10, 20, 30].
                    for (int TargetIndex = 0; TargetIndex < Targets.Count; ++TargetIndex)
                    {
                        // calculate which target is closer to the owner
                        if (Vector3.Distance(Enemies[Index].Position, Owner.Position) < Vector3.Distance(Targets[TargetIndex].Position, Owner.Position))
                        {
                            Targets.Insert(TargetIndex, Enemies[Index]);
                            bInsertedObject = true;
                            break;
                        }
                    }

                    if (!bInsertedObject)
                    {
                        Targets.Add(Enemies[Index]);
                    }
                }
            }
        }
        //============================================================
        // WeaponTrack - FireShotTowardsTarget
        private void FireShotTowardsTarget(int TargetIndex)
        {
            // A missing target at index 0 fires straight ahead, and one at any other index fires
            // nothing. For example, WEAPON_3_3_W with two targets fires at 0 and 1 only.
            if (Targets.Count <= TargetIndex || Targets[TargetIndex] == null)
            {
                if (TargetIndex == 0)
                {
                    // This calls the override below, which plays the straight-shot sound because
                    // there are no targets.
                    FireShot(0, FIRE_OFFSET, StraightProjectileClass);
                }
                return;
            }

            FireShotTowardsTarget(Targets[TargetIndex]);
        }
        //============================================================
        // WeaponTrack - FireShotTowardsTarget
        protected virtual void FireShotTowardsTarget(GameObject Target)
        {
            if (Target == null)
            {
                return;
            }

            // Turns the target's velocity into a world-space movement vector through its
            // orientation, used to lead the shot.
            Matrix TargetMovementMatrix = Matrix.Identity;
            TargetMovementMatrix.Forward = Target.Velocity;
            TargetMovementMatrix *= Target.Orientation;

            Vector3 TargetPos = Target.Position + TargetMovementMatrix.Forward;
            float DistToTarget = (TargetPos - Owner.Position).Length();	// The distance to the target
            // The lead factor is the distance divided by 200. A target 400 units away gives 2, so
            // the shot aims at its position plus twice the movement vector.
            float TimeToReachTarget = DistToTarget / 200f;
            TargetPos = Target.Position + TargetMovementMatrix.Forward * TimeToReachTarget;

            Vector3 ShootDirection = TargetPos - Owner.Position;
            ShootDirection.Normalize();

            base.FireShot(ShootDirection, new Vector3(0, 0, 0));
        }
        //============================================================



        //============================================================
        // WeaponTrack - TogglePowerMode
        public override void TogglePowerMode()
        {
            base.TogglePowerMode();
            // Switching mode changes which rate table applies, so rates are recomputed right after
            // the base toggles bIsPower.
            UpdateFireRate();
        }
        //============================================================
        // WeaponTrack - UpdateFireRate
        private void UpdateFireRate()
        {
            // In power mode the level picks both intervals; for example, level 3 fires every 60 ms
            // and repeats the sound every 80 ms.
            if (bIsPower)
            {
                switch (Level)
                {
                    case WeaponLevel.WEAPON_LEVEL_1:
                        FireRate_InMS = LEVEL_1_FIRE_RATE_P;
                        SoundPlayRateMS = SOUND_PLAY_RATE_1;
                        break;
                    case WeaponLevel.WEAPON_LEVEL_2:
                        FireRate_InMS = LEVEL_2_FIRE_RATE_P;
                        SoundPlayRateMS = SOUND_PLAY_RATE_2;
                        break;
                    case WeaponLevel.WEAPON_LEVEL_3:
                        FireRate_InMS = LEVEL_3_FIRE_RATE_P;
                        SoundPlayRateMS = SOUND_PLAY_RATE_3;
                        break;
                    case WeaponLevel.WEAPON_LEVEL_4:
                        FireRate_InMS = LEVEL_4_FIRE_RATE_P;
                        SoundPlayRateMS = SOUND_PLAY_RATE_4;
                        break;
                }
            }
            else
            {
                // Wide mode ignores level and always uses 100 ms for both shots and sound.
                FireRate_InMS = FIRE_RATE_W;
                SoundPlayRateMS = SOUND_PLAY_RATE_1;
            }

        }
        //============================================================



        //============================================================
        // WeaponTrack - PlaySound
        protected virtual void PlaySound(GameTime gameTime)
        {
            // The sound is silent with no targets. Otherwise time builds up until it reaches
            // SoundPlayRateMS, then the sound plays and the count restarts. At 16 ms frames and a
            // 100 ms interval, seven calls reach 112 and the eighth plays. The call that plays
            // adds no time.
            if (Targets.Count == 0)
            {
                return;
            }

            if (ElapsedTime_SoundPlayed < SoundPlayRateMS)
            {
                ElapsedTime_SoundPlayed += gameTime.ElapsedGameTime.Milliseconds;
                return;
            }

            ElapsedTime_SoundPlayed = 0;
            GlobalManagers.SoundManager.PlaySound(SoundID);

        }
        //============================================================
        // WeaponTrack - FireShot
        public override void FireShot(float Degrees, Vector3 Offset, Type ClassType)
        {
            // PlaySound stays silent when no target is locked, so each fallback straight shot
            // plays the straight-shot sound here instead.
            if (Targets.Count == 0)
            {
                GlobalManagers.SoundManager.PlaySound(StraightShotSound);
            }

            base.FireShot(Degrees, Offset, ClassType);
        }
        //============================================================
    }
}
