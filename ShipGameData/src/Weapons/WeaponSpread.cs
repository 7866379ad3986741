using System;
using Microsoft.Xna.Framework;

namespace ShipGameData.Weapons
{
	/// <summary>
	/// Fires a fan of bullets centred on the ship's facing; each level adds a shot. Power mode keeps
	/// the fan tight, wide mode opens it.
	/// </summary>
	class WeaponSpread : Weapon
	{
		const float FAN_SPACING_DEGREES = 6.0f;
		const float FAN_SPACING_DEGREES_W = 15.0f;

		public override void Init()
		{
			base.Init();

			ProjectileClass = typeof(SpreadBullet);
			Type = WeaponType.WEAPON_TYPE_2;
			Level = WeaponLevel.WEAPON_LEVEL_1;
			bIsPower = true;
			EvalWeapon();

			TimeSinceProjectileFired = 0.0f;
			FireRate_InMS = 150.0f;
		}

		public override bool Shoot(GameTime gameTime)
		{
			if (base.Shoot(gameTime) == false)
				return false;

			switch (ID)
			{
				case WeaponID.WEAPON_2_1_P: FireFan(3, FAN_SPACING_DEGREES); break;
				case WeaponID.WEAPON_2_2_P: FireFan(4, FAN_SPACING_DEGREES); break;
				case WeaponID.WEAPON_2_3_P: FireFan(5, FAN_SPACING_DEGREES); break;
				case WeaponID.WEAPON_2_4_P: FireFan(6, FAN_SPACING_DEGREES); break;

				case WeaponID.WEAPON_2_1_W: FireFan(3, FAN_SPACING_DEGREES_W); break;
				case WeaponID.WEAPON_2_2_W: FireFan(4, FAN_SPACING_DEGREES_W); break;
				case WeaponID.WEAPON_2_3_W: FireFan(5, FAN_SPACING_DEGREES_W); break;
				case WeaponID.WEAPON_2_4_W: FireFan(6, FAN_SPACING_DEGREES_W); break;
			}

			GlobalManagers.SoundManager.PlaySound(SoundID);
			return true;
		}

		/// <summary>
		/// Shot n leaves at (n - (Count - 1) / 2) * Spacing degrees from the facing: three shots
		/// 6 apart go at -6, 0 and +6.
		/// </summary>
		void FireFan(int Count, float Spacing)
		{
			for (int n = 0; n < Count; n++)
			{
				FireShot((n - (Count - 1) * 0.5f) * Spacing, Vector3.Zero);
			}
		}
	}
}
