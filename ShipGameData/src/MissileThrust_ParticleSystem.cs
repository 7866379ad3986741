/*
 * Emits a smoke trail from the missile it is attached to. Each Update first lets the base system
 * move live particles and follow AttachedTo, then emits one particle once more than 10 ms have
 * built up; each particle starts at the system position and heads backward along the missile's
 * axis, turned by a random yaw.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    public class MissileThrust_ParticleSystem : ParticleSystem
    {
        private const int RELEASE_RATE_MS = 10; //every n milliseconds, emit a particle
        private int TimeSinceLastRelease; //tracking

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
                return;

            // Milliseconds is the whole-millisecond part of the frame time; at 60 fps about 16 ms
            // are added, so one particle goes out per frame, and resetting to zero drops any
            // surplus.
            TimeSinceLastRelease += gameTime.ElapsedGameTime.Milliseconds;

            //release a particle every RELEASE_RATE_MS
            if (TimeSinceLastRelease > RELEASE_RATE_MS)
            {
                AddParticle();

                TimeSinceLastRelease = 0;
            }

        }

        public void AddParticle()
        {
            Particle NewParticle = new Particle();
            NewParticle.Position = Position;

            NewParticle.StartScale = 2.0f; //size in world space
            NewParticle.EndScale = 10.0f; //get bigger as life goes on
            NewParticle.Speed = GlobalManagers.RandClass.Next(0, 20);
            NewParticle.Life = 500; //low life so fast trail
            NewParticle.StartFade = 1.0f;
            NewParticle.EndFade = 0.0f;

            // AttachedTo must be a Missile; the cast fails for anything else.
            Vector3 Direction = Vector3.Negate( ((Missile)AttachedTo).Orientation.Forward );

            Matrix VelocityMat = Matrix.Identity;
            VelocityMat.Forward = Direction;

            //create randomization. give a deviation from on missile line & add to velocity
            int RandomAngle = GlobalManagers.RandClass.Next(-95, 95);
            // Next(-95, 95) gives -95 to 94 degrees about the Y axis, so particles spray out to
            // the sides as well as behind.
            VelocityMat *= Matrix.CreateFromAxisAngle(GlobalManagers.Y_AXIS, MathHelper.ToRadians(RandomAngle));

            NewParticle.Velocity = VelocityMat.Forward;

            base.AddParticle(NewParticle);
        }
    }
}
