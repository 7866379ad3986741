using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    /// <summary>
    /// Pool of up to MAX_PARTICLES particles drawn as point sprites; a system stays active after
    /// ShutDown until every particle has died.
    /// </summary>
    public class ParticleSystem
    {
        public TextureType TextureID = TextureType.TEXTURE_INVALID; //texture type for each particle

        protected Particle[] Particles = new Particle[MAX_PARTICLES]; //array of all potentially existing particles
        private const int MAX_PARTICLES = 100;//max number of particles bounded by memory

        public GameObject AttachedTo;
        public Vector3 Position;

        public bool bIsActive; //whether active
        public bool bQueueShutdown; //whether to kill the system
        private Texture2D Texture; //texture from texture ID
        private int FirstAvailableParticleIndex; //index of the first unused particle
        protected bool bHasFadeOnParticles;

        public virtual void LoadTexture()
        {
            Texture = GlobalManagers.TextureManager.GetTexture(TextureID);
        }

        /// <summary>
        /// Subclasses set TextureID before calling this, since LoadTexture reads it here. Every
        /// slot is refilled with an inactive Particle, so a reused system starts empty.
        /// </summary>
        public virtual void Init()
        {
            bIsActive = true;
            bQueueShutdown = false;
            FirstAvailableParticleIndex = 0;
            AttachedTo = null;
            Position = Vector3.Zero;
            Texture = null;
            LoadTexture();

            for (int pi = 0; pi < MAX_PARTICLES; pi++ )
            {
                Particles[pi] = new Particle();
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            if (AttachedTo != null)
                Position = AttachedTo.Position;

            //update all particles
            for (int pi = 0; pi < MAX_PARTICLES; pi++)
            {
                // Only live particles are stepped; a particle that dies this tick hands its slot
                // back as the next insertion index.
                if (Particles[pi].bIsActive)
                {
                    Particles[pi].Update(gameTime);

                    if (!Particles[pi].bIsActive)
                        FirstAvailableParticleIndex = pi;
                }
            }

            // After ShutDown, the system only goes inactive once no particle is left alive, so
            // trails finish fading instead of vanishing.
            if (bQueueShutdown)
            {
                bIsActive = false;

                for (int i = 0; i < MAX_PARTICLES; i++ )
                {
                    if (Particles[i].bIsActive)
                        bIsActive = true;
                }
            }
        }

        public void Draw(GameTime gameTime)
        {
            int NumActiveParticles = 0;
            // Buffers are sized to the pool but only the first NumActiveParticles entries get
            // filled.
            ParticleVertex[] ParticleVerticies = new ParticleVertex[MAX_PARTICLES];
            float[] ParticleFades = new float[MAX_PARTICLES];

            //get position and size for every active particle
            for (int pi = 0; pi < MAX_PARTICLES; pi++)
            {
                if (Particles[pi].bIsActive)
                {
                    ParticleVertex tmpVertex = new ParticleVertex();

                    tmpVertex.Position = Particles[pi].Position;
                    tmpVertex.Size = (Particles[pi].Scale) * GlobalManagers.ParticleManager.PARTICLE_SIZE_DEFAULT;

                    ParticleVerticies[NumActiveParticles] = tmpVertex;
                    ParticleFades[NumActiveParticles] = Particles[pi].Fade;
                    NumActiveParticles++;
                }
            }

            // Nothing to draw; this also keeps the per-particle loop and the sort from running on
            // an empty set.
            if (NumActiveParticles == 0)
                return;

            //SORT particles in Back to Front order for Alpha Blending.
            ParticleVerticies = SortAlphaParticles(ParticleVerticies, NumActiveParticles);


            Effect pEffect = GlobalManagers.ParticleManager.PointSpriteEffect; //shortcut ref to efect

            //set point sprite effects
            pEffect.CurrentTechnique = pEffect.Techniques["PointSprites"];
            pEffect.Parameters["xWorld"].SetValue(Matrix.Identity);
            pEffect.Parameters["xView"].SetValue(GlobalManagers.CameraManager.ViewMatrix);
            pEffect.Parameters["xProjection"].SetValue(GlobalManagers.CameraManager.ProjectionMatrix);
            pEffect.Parameters["xTexture"].SetValue(Texture);
            // Fade defaults to fully opaque for systems without per-particle fade.
            pEffect.Parameters["xCurrentFade"].SetValue(1.0f);

            // Fading systems draw one point per pass because xCurrentFade is a single
            // effect parameter, so each particle needs its own value set before its draw.
            if (bHasFadeOnParticles)
            {
                for (int pi = 0; pi < NumActiveParticles; pi++)
                {
                    pEffect.Parameters["xCurrentFade"].SetValue(ParticleFades[pi]);

                    foreach (EffectPass pass in pEffect.CurrentTechnique.Passes)
                    {
                        pass.Apply();

                        GlobalManagers.ParticleManager.GraphicsDevice.DrawUserPrimitives(PrimitiveType.PointList, ParticleVerticies, pi, 1);
                    }

                }
            }
            else
            {
                foreach (EffectPass pass in pEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();

                    // Only the filled vertices are drawn, not the default ones past NumActiveParticles.
                    GlobalManagers.ParticleManager.GraphicsDevice.DrawUserPrimitives(PrimitiveType.PointList, ParticleVerticies, 0, NumActiveParticles);
                }
            }
        }

        /// <summary>
        /// Insertion sort on Y, lowest first. Equal Y values keep their arrival order, because
        /// insertion happens only on strictly less. Cost is O(n²), at most 100×100 compares.
        /// </summary>
        private ParticleVertex[] SortAlphaParticles(ParticleVertex[] ParticleVerticies, int NumActiveParticles)
        {
            List<ParticleVertex> ReturnArray = new List<ParticleVertex>();

            for (int i = 0; i < NumActiveParticles; i++ )
            {
                bool bInsertedSuccessfully = false;
                float TestPosition = ParticleVerticies[i].Position.Y; //compare y component, low to high

                for (int r = 0; r < ReturnArray.Count; r++ )
                {
                    float CompVal = ReturnArray[r].Position.Y;

                    if (TestPosition < CompVal)
                    {
                        ReturnArray.Insert(r, ParticleVerticies[i]);
                        bInsertedSuccessfully = true;
                        break; //inserted this element, move on
                    }
                }

                if (!bInsertedSuccessfully) //reached the end of the list without inserting, this should be the highest number
                {
                    ReturnArray.Add(ParticleVerticies[i]);
                }
            }

            //convert the List into a simple array
            ParticleVertex[] RetVal = new ParticleVertex[MAX_PARTICLES];
            for (int i = 0; i < ReturnArray.Count; i++ )
            {
                RetVal[i] = ReturnArray[i];
            }

            return RetVal;
        }

        /// <summary>
        /// Particles are dropped once the index reaches the end. Dying particles move the index
        /// back, so live slots after it are stepped over rather than overwritten.
        /// </summary>
        public virtual void AddParticle(Particle NewParticle)
        {
            while (FirstAvailableParticleIndex < MAX_PARTICLES && Particles[FirstAvailableParticleIndex].bIsActive)
                FirstAvailableParticleIndex++;

            if (FirstAvailableParticleIndex >= MAX_PARTICLES)
                return;

            Particles[FirstAvailableParticleIndex] = NewParticle;
            Particles[FirstAvailableParticleIndex].bIsActive = true;
            FirstAvailableParticleIndex++;
        }


        /// <summary>
        /// This only requests shutdown; the system goes inactive on a later Update.
        /// </summary>
        public void ShutDown()
        {
            bQueueShutdown = true;
        }
    }
}
