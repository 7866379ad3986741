/*
 * Holds the player's four weapons, one of each kind, plus which one is active; Shoot passes
 * straight to that weapon. CycleWeapon moves around the ring Straight, Spread, Track, Robotron in
 * either direction and plays the pickup sound. TogglePowerMode flips all four weapons together.
 * OnPlayerKilled swaps only the active weapon for a new instance owned by the current player ship,
 * while the other three keep their state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ShipGameData.Weapons;

namespace ShipGameData.Managers
{
	public class WeaponManager
	{
		public Weapon ActiveWeapon;

		WeaponRobotron RobotronWeapon;
		WeaponStraight StraightWeapon;
		WeaponSpread SpreadWeapon;
		WeaponTrack TrackWeapon;

		public WeaponManager(GameObject OwnerObject)
		{
			RobotronWeapon = new WeaponRobotron();
			StraightWeapon = new WeaponStraight();
			SpreadWeapon = new WeaponSpread();
			TrackWeapon = new WeaponTrack();

			// Set Active weapon
			ActiveWeapon = StraightWeapon;

			// Assign owner objects
			RobotronWeapon.AssignOwner(OwnerObject);
			StraightWeapon.AssignOwner(OwnerObject);
			SpreadWeapon.AssignOwner(OwnerObject);
			TrackWeapon.AssignOwner(OwnerObject);
		}

		public void TogglePowerMode()
		{
			RobotronWeapon.TogglePowerMode();
			StraightWeapon.TogglePowerMode();
			SpreadWeapon.TogglePowerMode();
			TrackWeapon.TogglePowerMode();
		}

		public void Shoot(GameTime gameTime)
		{
			ActiveWeapon.Shoot(gameTime);
		}

		public void OnPlayerKilled()
		{
			// The old mode is read before the swap. If it was off, the new weapon is toggled once,
			// which brings back the old mode only if a new weapon starts in power mode.
			bool bWasInPower = ActiveWeapon.IsInPowerMode();

			if (ActiveWeapon is WeaponStraight)
			{
				StraightWeapon = new WeaponStraight();

				ActiveWeapon = StraightWeapon;
				// The owner is the current player ship, not the object given to the constructor.
				ActiveWeapon.AssignOwner(GlobalManagers.GameManager.PlayerShip);
			}
			else if (ActiveWeapon is WeaponSpread)
			{
				SpreadWeapon = new WeaponSpread();

				ActiveWeapon = SpreadWeapon;
				ActiveWeapon.AssignOwner(GlobalManagers.GameManager.PlayerShip);
			}
			else if (ActiveWeapon is WeaponTrack)
			{
				TrackWeapon = new WeaponTrack();

				ActiveWeapon = TrackWeapon;
				ActiveWeapon.AssignOwner(GlobalManagers.GameManager.PlayerShip);
			}
			else if (ActiveWeapon is WeaponRobotron)
			{
				RobotronWeapon = new WeaponRobotron();

				ActiveWeapon = RobotronWeapon;
				ActiveWeapon.AssignOwner(GlobalManagers.GameManager.PlayerShip);
			}
		
			// A weapon that was in power mode is not toggled, so its replacement keeps whatever
			// mode it starts with.
			if (bWasInPower == false)
				ActiveWeapon.TogglePowerMode();
		}

		public void CycleWeapon(bool bCycleForward)
		{
			if (bCycleForward)
			{
				if (ActiveWeapon is WeaponStraight)
				{
					ActiveWeapon = SpreadWeapon;
				}
				else if (ActiveWeapon is WeaponSpread)
				{
					ActiveWeapon = TrackWeapon;
				}
				else if (ActiveWeapon is WeaponTrack)
				{
					ActiveWeapon = RobotronWeapon;
				}
				else if (ActiveWeapon is WeaponRobotron)
				{
					ActiveWeapon = StraightWeapon;
				}
			}
			else
			{
				if (ActiveWeapon is WeaponStraight)
				{
					ActiveWeapon = RobotronWeapon;
				}
				else if (ActiveWeapon is WeaponSpread)
				{
					ActiveWeapon = StraightWeapon;
				}
				else if (ActiveWeapon is WeaponTrack)
				{
					ActiveWeapon = SpreadWeapon;
				}
				else if (ActiveWeapon is WeaponRobotron)
				{
					ActiveWeapon = TrackWeapon;
				}
			}

			// The pickup sound plays on every call, even if no branch matched.
			GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_WeaponPickup);
		}

		public void GetWeaponLevels(out int StraightLevel, out int SpreadLevel, out int TrackLevel, out int RobotronLevel)
		{
			// Each level is the weapon's WeaponLevel value cast to int.
			StraightLevel = (int)StraightWeapon.GetWeaponLevel();
			SpreadLevel = (int)SpreadWeapon.GetWeaponLevel();
			TrackLevel = (int)TrackWeapon.GetWeaponLevel();
			RobotronLevel = (int)RobotronWeapon.GetWeaponLevel();
		}
	}
}
