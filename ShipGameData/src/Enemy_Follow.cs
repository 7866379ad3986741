/*
 * Drives an enemy ship that keeps firing a tracking weapon at the player while homing on a point
 * 50 units along -Z from the player's position. Initialize sets the ship's stats and model and
 * gives it a weapon aimed at the player without leading. Each Update fires, sets the velocity,
 * then turns the ship's yaw toward the target point on the horizontal plane.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using ShipGameData.Weapons;
using ShipGameData.Managers;

namespace ShipGameData
{
	public class Enemy_Follow : EnemyShip
	{
		PlayerShip Target;
		/// <summary>
		/// Added to the player's position to give the point this ship chases.
		/// </summary>
		Vector3 TargetOffset;

		public override void Initialize()
		{
			// Init base class
			base.Initialize();

			Scale = 1.0f;
			ModelType = ModelType.MODEL_Chopper;
			BaseTextureID = TextureType.TEXTURE_Ship_Chopper;
			ShipSpeed = 50.0f;
			CollisionSphere.Radius = 7.0f;
			Health = GlobalManagers.GameManager.GameStats.Health_Chopper;

			Target = GlobalManagers.GameManager.PlayerShip;
			TargetOffset = new Vector3(0, 0, -50);

			Weapon = new EnemyWeapon_Track();
			Weapon.AssignOwner(this);
			(Weapon as EnemyWeapon_Track).Target = GlobalManagers.GameManager.PlayerShip;
			(Weapon as EnemyWeapon_Track).bLeadTarget = false;
		}

		public override void Update(GameTime gameTime)
		{
			// Call Base
			base.Update(gameTime);

			Shoot(gameTime); // Fire continuously

			if (Target != null)
			{
				// See if we've hit our target
				if ((Target.Position + TargetOffset - this.Position).Length() < 20.0f)
				{
					// The ship parks within 20 units of the target point; otherwise it moves at
					// ShipSpeed along -Z.
					Velocity = Vector3.Zero;
				}
				else
				{
					Velocity = new Vector3(0, 0, -ShipSpeed);
				}

				// Get the flat direction to the target position
				Vector3 TargetPos = (Target.Position + TargetOffset - this.Position);
				// Dropping Y keeps the turn in the horizontal plane, whatever the height
				// difference.
				TargetPos.Y = 0;
				TargetPos.Normalize();

				// Get the relative degrees between our target and forward
				float DegreesToTarget = DegreesBetweenVectors(TargetPos, Orientation.Forward);

				// Rotate yaw toward the target direction
				if (Math.Abs(DegreesToTarget) > 5.0f)
				{
					// The whole angle is added at once, so the ship faces the target in a single
					// frame; errors of 5 degrees or less are left alone.
					Rotation.Y += MathHelper.ToRadians(DegreesToTarget);
				}
			}
		}

		public override void OnCollision(GameObject HitObject)
		{
			// IsSubclassOf is false for EnemyShip itself, so only derived ship types stop this
			// one, and only until the next Update sets the velocity again.
			if (HitObject.GetType().IsSubclassOf(typeof(EnemyShip)))
			{
				Velocity = Vector3.Zero;
			}

			base.OnCollision(HitObject);
		}
	}
}
