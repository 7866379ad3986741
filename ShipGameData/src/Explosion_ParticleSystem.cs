/*
 * Makes a short fire burst. Init picks one of two fire textures at random, and particles fade out.
 * For 100 ms of life, each frame with more than 1 ms elapsed adds one particle above the system's
 * position. The particle moves in a random horizontal direction, growing and fading over 500 ms.
 * bIsLarge picks bigger, faster particles.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using ShipGameData.Managers;

namespace ShipGameData
{
	public class Explosion_ParticleSystem : ParticleSystem
	{
		const int RELEASE_RATE_MS = 1;

		public bool bIsLarge = false;

		int TimeSinceLastRelease;
		int Life;
		int ExplosionLength = 100;

		public override void Init()
		{
			// The large start value makes the first Update release a particle at once.
			TimeSinceLastRelease = 99999999;

			// Set texture
			if (GlobalManagers.RandClass.Next(2) == 0)
			{
				TextureID = TextureType.TEXTURE_Fire;
			}
			else
			{
				TextureID = TextureType.TEXTURE_Fireb;
			}

			base.Init();

			bHasFadeOnParticles = true;
		}

		public override void Update(GameTime gameTime)
		{
			 base.Update(gameTime);

			if (bQueueShutdown == false)
			{
				// Increment our life
				Life += gameTime.ElapsedGameTime.Milliseconds;
				// At 16 ms frames Life reaches 112 on the seventh frame and shutdown starts; the
				// release below still runs on that frame.
				if (Life > ExplosionLength)
				{
					ShutDown();
				}

				// Increment our time since last spawn
				TimeSinceLastRelease += gameTime.ElapsedGameTime.Milliseconds;
				// With a 1 ms rate, every frame of 2 ms or more emits exactly one particle, so the
				// emission rate follows the frame rate.
				if (TimeSinceLastRelease > RELEASE_RATE_MS)
				{
					AddParticle();
					TimeSinceLastRelease = 0;
				}
			}
		}

		public void AddParticle()
		{
			// Add a particle
			Particle NewParticle = new Particle();
			NewParticle.Position = this.Position;

			// Offset them slightly
			NewParticle.Position.Y += 10.0f;

			// Set dimentions
			if (bIsLarge)
			{
				NewParticle.StartScale = 1;
				NewParticle.EndScale = 50;
				// Next has an exclusive upper bound, so large speeds run 30 to 99 and small speeds
				// 10 to 29.
				NewParticle.Speed = GlobalManagers.RandClass.Next(30, 100);
			}
			else
			{
				NewParticle.StartScale = 0.5f;
				NewParticle.EndScale = 15;
				NewParticle.Speed = GlobalManagers.RandClass.Next(10, 30);
			}

			NewParticle.Life = 500;
			NewParticle.StartFade = 1.0f;
			NewParticle.EndFade = 0.0f;

			Matrix RandomMat = Matrix.Identity;
			RandomMat.Forward = Vector3.Forward;
			int Angle = GlobalManagers.RandClass.Next(0, 360);
			// A whole-degree angle from 0 to 359 about Y swings Forward around the horizontal
			// circle.
			RandomMat *= Matrix.CreateFromAxisAngle(GlobalManagers.Y_AXIS, MathHelper.ToRadians(Angle));
			NewParticle.Velocity = RandomMat.Forward;

			base.AddParticle(NewParticle);
		}
	}
}
