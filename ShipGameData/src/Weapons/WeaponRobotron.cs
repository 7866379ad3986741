/*
 * Weapon that fires RTBullet projectiles along the gamepad's right thumbstick. Init starts it at
 * level 1 in power mode with a 100 ms interval, and Upgrade shortens the interval by 5 ms per
 * level down to 85. Each Shoot the base class allows reads the stick, then fires either a row of
 * parallel shots, one more than the level, or a mirrored pair angled away from the aim, and plays
 * the weapon's sound. In wide mode FireStage persists between calls, so successive shots step
 * through wider angles and wrap back.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData.Weapons
{
	class WeaponRobotron : Weapon
	{
		public override void Init()
		{
			base.Init();
			ProjectileClass = typeof(RTBullet);
			Type = WeaponType.WEAPON_TYPE_4;
			Level = WeaponLevel.WEAPON_LEVEL_1;

			bIsPower = true;
			EvalWeapon();

			TimeSinceProjectileFired = 0.0f;
			FireRate_InMS = FIRE_RATE_1;

			ControllerOrientation = new Vector3(0, 0, 0);
			FireStage = 0;
		}
        public override void Upgrade()
        {
            base.Upgrade();
            // Level is read after base.Upgrade, so the new level picks the interval: 100, 95, 90
            // or 85 ms for levels 1 to 4.
            switch (Level)
            {
                case WeaponLevel.WEAPON_LEVEL_1:
                    FireRate_InMS = FIRE_RATE_1;
                break;

                case WeaponLevel.WEAPON_LEVEL_2:
                    FireRate_InMS = FIRE_RATE_2;
                break;


                case WeaponLevel.WEAPON_LEVEL_3:
                    FireRate_InMS = FIRE_RATE_3;
                break;


                case WeaponLevel.WEAPON_LEVEL_4:
                    FireRate_InMS = FIRE_RATE_4;
                break;
            }
        }
		public override bool Shoot(GameTime gameTime)
		{
			if (!base.Shoot(gameTime))
			{
				return false;
			}

			// Stick Y goes to world Z and is negated after normalizing, so pushing up aims toward
			// negative Z, which XNA treats as forward.
			ControllerOrientation = new Vector3(GlobalManagers.InputManager.GamePadState.ThumbSticks.Right.X, 0.0f, GlobalManagers.InputManager.GamePadState.ThumbSticks.Right.Y);
			ControllerOrientation.Normalize();
			ControllerOrientation.Z *= -1;

			if (bIsPower)
			{
				HandlePowerShot(gameTime);
			}
			else
			{
				HandleWideShot(gameTime);
			}

			GlobalManagers.SoundManager.PlaySound(SoundID);
			
			return true;
		}

		private void HandlePowerShot(GameTime gameTime)
		{
			// The pattern is chosen by ID, not Level, and IDs not listed here fire nothing.
			switch (ID)
			{
				case WeaponID.WEAPON_4_1_P:
				FireShot_P(LEVEL_1_OFFSET, 0);
				FireShot_P(LEVEL_1_OFFSET, 1);
				break;

				case WeaponID.WEAPON_4_2_P:
				FireShot_P(LEVEL_2_OFFSET, 0);
				FireShot_P(LEVEL_2_OFFSET, 1);
				FireShot_P(LEVEL_2_OFFSET, 2);
				break;

				case WeaponID.WEAPON_4_3_P:
				FireShot_P(LEVEL_3_OFFSET, 0);
				FireShot_P(LEVEL_3_OFFSET, 1);
				FireShot_P(LEVEL_3_OFFSET, 2);
				FireShot_P(LEVEL_3_OFFSET, 3);
				break;

				case WeaponID.WEAPON_4_4_P:
				FireShot_P(LEVEL_4_OFFSET, 0);
				FireShot_P(LEVEL_4_OFFSET, 1);
				FireShot_P(LEVEL_4_OFFSET, 2);
				FireShot_P(LEVEL_4_OFFSET, 3);
				FireShot_P(LEVEL_4_OFFSET, 4);
				break;
			}
		}

		private void HandleWideShot(GameTime gameTime)
		{
			switch (ID)
			{
				case WeaponID.WEAPON_4_1_W:
				FireShot_W(FIRE_STAGE_1_DEGREES_W, LEVEL_1_OFFSET_W, 0);
				FireShot_W(-FIRE_STAGE_1_DEGREES_W, LEVEL_1_OFFSET_W, 1);
				break;

				case WeaponID.WEAPON_4_2_W:
				// Level 2 alternates 15 and 25 degrees on successive shots; FireStage is set here
				// for the next call.
				switch (FireStage)
				{
					case 0:
					FireShot_W(FIRE_STAGE_1_DEGREES_W, LEVEL_2_OFFSET_W, 0);
					FireShot_W(-FIRE_STAGE_1_DEGREES_W, LEVEL_2_OFFSET_W, 1);
					FireStage = 1;
					break;

					case 1:
					FireShot_W(FIRE_STAGE_2_DEGREES_W, LEVEL_2_OFFSET_W, 0);
					FireShot_W(-FIRE_STAGE_2_DEGREES_W, LEVEL_2_OFFSET_W, 1);
					FireStage = 0;
					break;
				}
				break;

				case WeaponID.WEAPON_4_3_W:
				switch (FireStage)
				{
					case 0:
					FireShot_W(FIRE_STAGE_1_DEGREES_W, LEVEL_3_OFFSET_W, 0);
					FireShot_W(-FIRE_STAGE_1_DEGREES_W, LEVEL_3_OFFSET_W, 1);
					FireStage = 1;
					break;

					case 1:
					FireShot_W(FIRE_STAGE_2_DEGREES_W, LEVEL_3_OFFSET_W, 0);
					FireShot_W(-FIRE_STAGE_2_DEGREES_W, LEVEL_3_OFFSET_W, 1);
					FireStage = 2;
					break;

					case 2:
					FireShot_W(FIRE_STAGE_3_DEGREES_W, LEVEL_3_OFFSET_W, 0);
					FireShot_W(-FIRE_STAGE_3_DEGREES_W, LEVEL_3_OFFSET_W, 1);
					FireStage = 0;
					break;
				}
				break;

				case WeaponID.WEAPON_4_4_W:
				// Level 4 cycles through 15, 25, 35 and 45 degrees, then back to stage 0.
				switch (FireStage)
				{
					case 0:
					FireShot_W(FIRE_STAGE_1_DEGREES_W, LEVEL_4_OFFSET_W, 0);
					FireShot_W(-FIRE_STAGE_1_DEGREES_W, LEVEL_4_OFFSET_W, 1);
					FireStage = 1;
					break;

					case 1:
					FireShot_W(FIRE_STAGE_2_DEGREES_W, LEVEL_4_OFFSET_W, 0);
					FireShot_W(-FIRE_STAGE_2_DEGREES_W, LEVEL_4_OFFSET_W, 1);
					FireStage = 2;
					break;

					case 2:
					FireShot_W(FIRE_STAGE_3_DEGREES_W, LEVEL_4_OFFSET_W, 0);
					FireShot_W(-FIRE_STAGE_3_DEGREES_W, LEVEL_4_OFFSET_W, 1);
					FireStage = 3;
					break;

					case 3:
					FireShot_W(FIRE_STAGE_4_DEGREES_W, LEVEL_4_OFFSET_W, 0);
					FireShot_W(-FIRE_STAGE_4_DEGREES_W, LEVEL_4_OFFSET_W, 1);
					FireStage = 0;
					break;
				}

				break;
			}
		}

		private void FireShot_P(float LeftOffset, int ProjectileNumber)
		{
			// Crossing the aim with the Y axis gives a horizontal vector perpendicular to it, e.g.
			// +X when aiming along -Z. Shifting back by LeftOffset and stepping PROJECTILE_SPACING
			// per projectile centres the row: at level 2, offset 4 with spacing 4 puts projectiles
			// 0, 1 and 2 at -4, 0 and +4.
			Vector3 LeftVector = Vector3.Cross(ControllerOrientation, GlobalManagers.Y_AXIS);
			Vector3 OffsetVector = (Vector3.Negate(LeftVector) * LeftOffset);
			Vector3 TotalOffset = OffsetVector + (LeftVector * PROJECTILE_SPACING * ProjectileNumber);

			base.FireShot(ControllerOrientation, TotalOffset);
		}

		private void FireShot_W(float Degrees, float LeftOffset, int ProjectileNumber)
		{
			Vector3 LeftVector = Vector3.Cross(ControllerOrientation, GlobalManagers.Y_AXIS);
			Vector3 OffsetVector = (Vector3.Negate(LeftVector) * LeftOffset);
			Vector3 TotalOffset = OffsetVector + (LeftVector * PROJECTILE_SPACING * ProjectileNumber);
			// The world matrix faces the aim; rotating it about Y by Degrees and taking Forward
			// turns the shot sideways, and callers pass +Degrees and -Degrees for the two shots of
			// a pair. All wide offsets are 0, so the pair starts at 0 and 4 along the
			// perpendicular.
			Matrix Mat = Matrix.CreateWorld(Vector3.Zero, ControllerOrientation, GlobalManagers.Y_AXIS);
			Mat *= Matrix.CreateFromAxisAngle(GlobalManagers.Y_AXIS, MathHelper.ToRadians(Degrees));
			Vector3 Direction = Mat.Forward;
			Direction.Normalize();

			base.FireShot(Direction, TotalOffset);
		}

		/// <summary>
		/// Each power offset equals PROJECTILE_SPACING times (shots - 1) / 2, e.g. level 4 with
		/// five shots gives 4 * 4 / 2 = 8, which keeps the row centred on the aim.
		/// </summary>
		private const float LEVEL_1_OFFSET = 2;
		private const float LEVEL_2_OFFSET = 4;
		private const float LEVEL_3_OFFSET = 6;
		private const float LEVEL_4_OFFSET = 8;

		private const float LEVEL_1_OFFSET_W = 0;
		private const float LEVEL_2_OFFSET_W = 0;
		private const float LEVEL_3_OFFSET_W = 0;
		private const float LEVEL_4_OFFSET_W = 0;

		private const float PROJECTILE_SPACING = 4;

		private const float FIRE_STAGE_1_DEGREES_W = 15;
		private const float FIRE_STAGE_2_DEGREES_W = 25;
		private const float FIRE_STAGE_3_DEGREES_W = 35;
		private const float FIRE_STAGE_4_DEGREES_W = 45;

        private const float FIRE_RATE_1 = 100;
        private const float FIRE_RATE_2 = 95;
        private const float FIRE_RATE_3 = 90;
        private const float FIRE_RATE_4 = 85;
		
		Vector3 ControllerOrientation;
		int FireStage;
	}
}
