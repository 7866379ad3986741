/*
 * A homing projectile that accelerates straight ahead during a short launch phase and then turns
 * its yaw toward Target each frame until it expires or is destroyed. Initialize resets its state
 * and attaches a thrust particle system and a looping sound cue. Update runs the launch and follow
 * stages and enforces the lifetime. TakeDamage and the lifetime both end the missile by setting
 * bDestroy, after which OnDestroy applies area damage for player shots and shuts down the sound
 * and particles.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData
{
	public class Missile : Projectile
	{
		//##################################################
		//Variables
		public				GameObject		Target;
		/// <summary>
		/// Turn rate in degrees per second, converted to radians when used in the follow stage.
		/// </summary>
		public				float			RotationRate;

		private	const		float			MAX_SPEED							= 150;
		private const		float			DEFAULT_ROTATION_RATE				= 250;
		private const		float			ACCELERATION_RATE					= 500;
		private const		int				LIFE_TIME							= 5000;
		private const		int				TIME_BEFORE_FOLLOW_STAGE			= 250;

		public				int				Health;
		private				MissileStage	Stage;
		private				MissileThrust_ParticleSystem		ParticleSystem;
		public				Microsoft.Xna.Framework.Audio.Cue	Cue_MissileLoop;
		private				int				ElapsedTimeSinceLaunch;

		//##################################################
		//functions
		public override void Initialize()
		{
			base.Initialize();

			Speed			= MAX_SPEED;
			Stage			= MissileStage.MISSILE_STAGE_Launch;
			// Shooter is cleared here, so whoever fires the missile must set it after Initialize
			// for the player area damage in OnDestroy to apply.
			Shooter			= null;
			Damage			= GlobalManagers.GameManager.GameStats.MissileDamage;
			Health			= GlobalManagers.GameManager.GameStats.MissileHealth;
			Scale			= 1;
			ModelType		= ModelType.MODEL_Missile;
			BaseTextureID	= TextureType.TEXTURE_Missile;
			Velocity		= Vector3.Zero;
			RotationRate	= DEFAULT_ROTATION_RATE;

			Cue_MissileLoop = GlobalManagers.SoundManager.GetCue(SoundID.SOUND_MissileComplete);

			//particle
			ParticleSystem = GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(MissileThrust_ParticleSystem), Position) as MissileThrust_ParticleSystem;
			ParticleSystem.AttachedTo = this;
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			ElapsedTimeSinceLaunch += gameTime.ElapsedGameTime.Milliseconds;

			//Base off the Stage
			if(ElapsedTimeSinceLaunch > LIFE_TIME)
			{
				bDestroy = true;
				return;
			}

			switch(Stage)
			{
				case MissileStage.MISSILE_STAGE_Launch:
				{
					//start missile loop sound
					if(!Cue_MissileLoop.IsPlaying)
					{
						// The lifetime clock restarts whenever the loop cue is found not playing
						// during launch, so LIFE_TIME is counted from when the sound starts.
						ElapsedTimeSinceLaunch = 0;
						Cue_MissileLoop.Play();
					}

					if(ElapsedTimeSinceLaunch > TIME_BEFORE_FOLLOW_STAGE)
					{
						Stage = MissileStage.MISSILE_STAGE_Follow;

						//set the final velocity now
						Velocity = new Vector3(0, 0, -Speed);
					}
					else//missile accelerates
					{
						//speed changes
						Vector3 Accel = new Vector3(0, 0, -1);
						Accel *= ACCELERATION_RATE;

						Velocity += Accel * (float)gameTime.ElapsedGameTime.TotalSeconds;
					}
					//done
				}
				break;

				case MissileStage.MISSILE_STAGE_Follow:
				{
					//get the direction towards the player
					Vector3 TowardsPlayer = Target.Position - Position;
					TowardsPlayer.Normalize();

					Vector3 Orient = Orientation.Forward;
					// When the forward vector is within 0.2 of the target direction, no turn is
					// applied this frame.
					if( (TowardsPlayer - Orient).Length() < .2f )//done
						return;

					bool bRight = false;
					Vector3 Right = Orientation.Right;
					// The sign of the dot product with Right decides which way to turn: positive
					// means the target is to the right, which decreases Rotation.Y.
					if(Vector3.Dot(TowardsPlayer, Right) > 0)
						bRight = true;

					//Homing
					float Angle = Vector3.Dot(TowardsPlayer, Orient);
					Angle = (float)Math.Acos(Angle);

					//make sure we don't over turn
					float AngleChange = Angle * MathHelper.ToRadians(RotationRate) * (float)gameTime.ElapsedGameTime.TotalSeconds;
					if(bRight)
						Rotation.Y -= AngleChange;
					else
						Rotation.Y += AngleChange;
				}
				break;
			}
		}

		public override void OnDestroy()
		{
			//do any AoE damage if we are a player
			if(Shooter is PlayerShip)
			{
				//Apply damage to any enemy ships in the 75 unit radius
				List<GameObject> NearbyObjects;
				// Every EnemyShip within 75 units takes full missile damage, independent of
				// distance.
				GlobalManagers.ObjectManager.GetObjectsInRadius(typeof(EnemyShip),Position, 75, out NearbyObjects);
				for(int i = 0; i < NearbyObjects.Count; i++)
				{
					EnemyShip Enemy = NearbyObjects[i] as EnemyShip;
					Enemy.TakeDamage(GlobalManagers.GameManager.GameStats.MissileDamage, this);
				}
			}

			//Stop missile loop sound
			GlobalManagers.SoundManager.StopCue(Cue_MissileLoop);
			GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MissileExplosion);

			//kill missile thruster particles
			ParticleSystem.ShutDown();

			//spawn smaller explosion
			GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Explosion_ParticleSystem), Position);

			// Called last, after the sound, particles and area damage have been handled.
			base.OnDestroy();
		}

		public void TakeDamage(int DamageAmount, GameObject Projectile)
		{
			// Reaching zero or below only flags the missile for destruction; the sparks and damage
			// sound still play on the killing hit.
			Health -= DamageAmount;

			if(Health <= 0)
				bDestroy = true;

			Sparks_ParticleSystem Particle = GlobalManagers.ParticleManager.SpawnParticleSystem(typeof(Sparks_ParticleSystem), Position) as Sparks_ParticleSystem;
			Particle.AttachedTo = Projectile;

			GlobalManagers.SoundManager.OnEnemyDamaged(this, Projectile);
		}
	}
}
