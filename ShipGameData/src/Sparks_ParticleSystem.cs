/*
 * Emits a one-shot spark burst. Init picks one of two fire textures at random before base setup.
 * The first Update after the base update adds a single particle and then queues shutdown, so later
 * updates only run the base. The particle starts 10 units above the system, grows from 0.2 to 3
 * scale and lives for 250. When attached to an object, such as the projectile that hit the player,
 * the particle flies opposite that object's forward direction, turned by a random angle.
 */
using Microsoft.Xna.Framework;

namespace ShipGameData
{
    public class Sparks_ParticleSystem : ParticleSystem
    {
        //============================================================
        // Init
        public override void Init()
        {
            // Get a sparks texture at random
            if (GlobalManagers.RandClass.Next(2) == 0)
            {
                // The texture is chosen before base.Init so the base setup sees it.
                TextureID = TextureType.TEXTURE_Fire;
            }
            else
            {
                TextureID = TextureType.TEXTURE_Fire2;
            }

            base.Init();
        }
        //============================================================
        // Update
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (bQueueShutdown)
            {
                // Once shutdown is queued, no more particles are added; the base keeps updating
                // the one already emitted.
                return;
            }


            AddParticle();


            // Shut down after spawning the first particle
            bQueueShutdown = true;
        }
        //============================================================
        // AddParticle
        public void AddParticle()
        {
            Particle NewParticle = new Particle();
            NewParticle.Position = Position;
            NewParticle.Position.Y += 10;
            NewParticle.StartScale = 0.2f;
            NewParticle.EndScale = 3f;
            // Random.Next excludes its upper bound, so the speed is a whole number from 10 to 19.
            NewParticle.Speed = GlobalManagers.RandClass.Next(10, 20);
            NewParticle.Life = 250;
            NewParticle.StartFade = 0.7f;
            NewParticle.EndFade = 1f;

            // If we are attached to an object have the particles spawn in that direction
            if (AttachedTo != null)
            {
                Matrix AttachedObjOrientation = AttachedTo.Orientation;
                // The turn is -45 to 44 degrees about the Y axis, spreading the sparks within a
                // cone behind the object.
                var RandAngle = GlobalManagers.RandClass.Next(-45, 45);
                AttachedObjOrientation *= Matrix.CreateFromAxisAngle(GlobalManagers.Y_AXIS, MathHelper.ToRadians(RandAngle));
                // Negating the turned forward vector sends the spark back against the direction
                // the attached object was travelling.
                NewParticle.Velocity = Vector3.Negate(AttachedObjOrientation.Forward);
            }

            base.AddParticle(NewParticle);
        }
        //============================================================
    }
}
