/*
 * Emits smoke particles from its Position at a fixed rate: after base.Update, unless shutdown is
 * queued, elapsed milliseconds build up and a particle is added once more than 50 have passed.
 * Each particle grows from scale 0 to 10 and fades from 1 to 0 over a life of 1000 while drifting
 * toward negative x and z.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ShipGameData
{
	public class Smoke_ParticleSystem : ParticleSystem
	{
		public float ScaleEnd = 10;
		public float ScaleStart = 0;

		public override void Init()
		{
			TimeSinceLastRelease = 0;
			TextureID = TextureType.TEXTURE_Smoke;
			base.Init();

			bHasFadeOnParticles = true;
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			if (bQueueShutdown)
			{
				return;
			}

			// The counter resets to 0 rather than subtracting 50, so leftover time is dropped: at
			// 16 ms frames it reaches 64 on the fourth frame, giving one particle per 64 ms.
			TimeSinceLastRelease += gameTime.ElapsedGameTime.Milliseconds;
			if (TimeSinceLastRelease > RELEASE_RATE_MS)
			{
				AddParticle();
				TimeSinceLastRelease = 0;

			}
		}

		public void AddParticle()
		{
			Particle Particle = new Particle();

			Particle.Position = Position;
			Particle.StartScale = ScaleStart;
			Particle.EndScale = ScaleEnd;

			Particle.Speed = 60.0f;
			Particle.Life = 1000;

			Particle.StartFade = 1.0f;
			Particle.EndFade = 0.0f;

			// Next(-100, 0) yields -100 to -1, so each component lies between -1.00 and -0.01.
			float x = GlobalManagers.RandClass.Next(-100, 0) * .01f;
			float z = GlobalManagers.RandClass.Next(-100, 0) * .01f;
			Particle.Velocity = new Vector3(x, 0, z);

			base.AddParticle(Particle);
		}

		private int TimeSinceLastRelease = 0;

		private const int RELEASE_RATE_MS = 50;
	}
}
