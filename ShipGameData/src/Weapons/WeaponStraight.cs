/*
 * A player weapon that fires a row of parallel bullets along the player ship's forward direction.
 * Shoot returns early when base.Shoot declines. Otherwise the power or wide pattern is chosen by
 * bIsPower, then the bullet count by ID, from two to five bullets. IDs with no case fire nothing
 * but still play the sound. FireShot spaces the bullets evenly across the ship, centered on it.
 */
using System;
using Microsoft.Xna.Framework;

namespace ShipGameData.Weapons
{
	class WeaponStraight : Weapon
	{
		/// <summary>
		/// Each offset is half the row width, (count - 1) × spacing / 2, so the row is centered:
		/// power level 2 has offset 4 and spacing 4, giving -4, 0 and +4 along Right.
		/// </summary>
		const float LEVEL_1_OFFSET = 2.0f;
		const float LEVEL_2_OFFSET = 4.0f;
		const float LEVEL_3_OFFSET = 6.0f;
		const float LEVEL_4_OFFSET = 8.0f;

		const float LEVEL_1_OFFSET_W = 3.0f;
		const float LEVEL_2_OFFSET_W = 6.0f;
		const float LEVEL_3_OFFSET_W = 9.0f;
		const float LEVEL_4_OFFSET_W = 12.0f;

		const float PROJECTILE_SPACING = 4.0f;
		const float PROJECTILE_SPACING_W = 6.0f;

		public override void Init()
		{
			base.Init();

			// Set powerup
			ProjectileClass = typeof(StraightBullet);
			Type = WeaponType.WEAPON_TYPE_1;
			Level = WeaponLevel.WEAPON_LEVEL_1;
			// The weapon starts at level 1 in power mode, firing at most once every 100 ms.
			bIsPower = true;
			EvalWeapon();

			TimeSinceProjectileFired = 0.0f;
			FireRate_InMS = 100.0f;
		}

		public override bool Shoot(GameTime gameTime)
		{
			if (base.Shoot(gameTime) == false)
				return false;

			if (bIsPower)
			{
				HandlePowerShot(gameTime);
			}
			else
			{
				HandleWideShot(gameTime);
			}

			// Play sound
			GlobalManagers.SoundManager.PlaySound(SoundID);
			return true;
		}

		void HandlePowerShot(GameTime gameTime)
		{
			// Bullet n sits at -offset + spacing × n, so power level 4 gives -8, -4, 0, 4 and 8.
			switch (ID)
			{
				case WeaponID.WEAPON_1_1_P:
					FireShot(LEVEL_1_OFFSET, 0);
					FireShot(LEVEL_1_OFFSET, 1);
					break;

				case WeaponID.WEAPON_1_2_P:
					FireShot(LEVEL_2_OFFSET, 0);
					FireShot(LEVEL_2_OFFSET, 1);
					FireShot(LEVEL_2_OFFSET, 2);
					break;

				case WeaponID.WEAPON_1_3_P:
					FireShot(LEVEL_3_OFFSET, 0);
					FireShot(LEVEL_3_OFFSET, 1);
					FireShot(LEVEL_3_OFFSET, 2);
					FireShot(LEVEL_3_OFFSET, 3);
					break;

				case WeaponID.WEAPON_1_4_P:
					FireShot(LEVEL_4_OFFSET, 0);
					FireShot(LEVEL_4_OFFSET, 1);
					FireShot(LEVEL_4_OFFSET, 2);
					FireShot(LEVEL_4_OFFSET, 3);
					FireShot(LEVEL_4_OFFSET, 4);
					break;
			}
		}

		void HandleWideShot(GameTime gameTime)
		{
			switch (ID)
			{
				case WeaponID.WEAPON_1_1_W:
					FireShot(LEVEL_1_OFFSET_W, 0);
					FireShot(LEVEL_1_OFFSET_W, 1);
					break;

				case WeaponID.WEAPON_1_2_W:
					FireShot(LEVEL_2_OFFSET_W, 0);
					FireShot(LEVEL_2_OFFSET_W, 1);
					FireShot(LEVEL_2_OFFSET_W, 2);
					break;

				case WeaponID.WEAPON_1_3_W:
					FireShot(LEVEL_3_OFFSET_W, 0);
					FireShot(LEVEL_3_OFFSET_W, 1);
					FireShot(LEVEL_3_OFFSET_W, 2);
					FireShot(LEVEL_3_OFFSET_W, 3);
					break;

				case WeaponID.WEAPON_1_4_W:
					FireShot(LEVEL_4_OFFSET_W, 0);
					FireShot(LEVEL_4_OFFSET_W, 1);
					FireShot(LEVEL_4_OFFSET_W, 2);
					FireShot(LEVEL_4_OFFSET_W, 3);
					FireShot(LEVEL_4_OFFSET_W, 4);
					break;
			}
		}

		void FireShot(float LeftOffset, int ProjectileNumber)
		{
			// Get lateral bias
			float Lat_Spacing = bIsPower ? PROJECTILE_SPACING : PROJECTILE_SPACING_W;

			// Start with player's rotation
			Vector3 Rot = GlobalManagers.GameManager.PlayerShip.Rotation;

			// Get our orientation vectors and side offsets
			Matrix Orientation = Matrix.CreateRotationX(Rot.X) * Matrix.CreateRotationY(Rot.Y) * Matrix.CreateRotationZ(Rot.Z);
			Vector3 LeftSideOffset = Vector3.Negate(Orientation.Right) * LeftOffset;
			// The offset from the player's rotation is passed with Forward to base.FireShot. Wide
			// level 3 gives -9, -3, 3 and 9 along Right.
			Vector3 SpawnPos = LeftSideOffset + (Orientation.Right * Lat_Spacing * ProjectileNumber);

			// Fire bullet
			base.FireShot(Orientation.Forward, SpawnPos);
		}
	}
}
