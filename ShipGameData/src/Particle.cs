/*
 * A single particle that Update ages by each frame's milliseconds and moves along Velocity scaled
 * by Speed. Scale and fade are blended from their start to end values over its life, and it flags
 * itself inactive once Life is reached.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData
{
    public class Particle
    {
        public Vector3 Position = Vector3.Zero;
        public Vector3 Velocity = Vector3.Zero;

        public float Scale = 1f;
        public float StartScale = 1f;
        public float EndScale = 1f;
        public float ScaleModifier = 1f;

        public float Fade = 1.0f;
        public float StartFade = 1.0f;
        public float EndFade = 1.0f;

        /// <summary>
        /// How long to live, in milliseconds
        /// </summary>
        public int Life;
        public float Speed;

        public bool bIsActive;

        private int CurrentLife;

        public void Update(GameTime gameTime)
        {
            CurrentLife += gameTime.ElapsedGameTime.Milliseconds;

            if (CurrentLife >= Life)
            {
                bIsActive = false;
            }

            if (Velocity != Vector3.Zero)
            {
                Position += Velocity * Speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            if (StartScale != EndScale)
            {
                // ScaleModifier speeds the scale change: with Life 1000, age 250 and modifier 2
                // the blend factor is 0.5, and MathHelper.Lerp does not clamp, so scale carries on
                // past EndScale after that.
                Scale = MathHelper.Lerp(StartScale, EndScale, (float)CurrentLife / Life * ScaleModifier);
            }

            if (StartFade != EndFade)
            {
                Fade = MathHelper.Lerp(StartFade, EndFade, (float)CurrentLife / Life);
            }
        }
    }
}
