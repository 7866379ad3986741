/*
 * A one-shot blast: the first Update after Init emits a single particle that grows from scale 0.2
 * to 105 while fading out, then queues shutdown, so the base system keeps running that particle
 * and goes inactive once it dies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    public class Bomb_ParticleSystem : ParticleSystem
    {
        public override void Init()
        {
            // Must be set before base.Init, which loads the texture from TextureID.
            TextureID = TextureType.TEXTURE_BombBlast;
            base.Init();

            bHasFadeOnParticles = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (bQueueShutdown)
                return; 

            AddParticle();
            bQueueShutdown = true;
        }

        public void AddParticle()
        {
            Particle NewParticle = new Particle();
            NewParticle.Position = Position;
            NewParticle.Position.Y += 20;

            NewParticle.StartScale = 0.2f;
            NewParticle.EndScale = 105.0f;
            NewParticle.Life = 3000;
            NewParticle.StartFade = 1.0f;
            NewParticle.EndFade = 0.0f;

            base.AddParticle(NewParticle);
        }
    }
}
