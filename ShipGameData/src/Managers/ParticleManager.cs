/*
 * Owns every live particle system. SpawnParticleSystem creates, initializes and registers one,
 * Update advances them all and drops those that report inactive, and Draw renders them between a
 * setup and a teardown of render state. The setup enables shader point sizing, straight-alpha
 * blending and no depth buffer. Initialize must run before any spawn, since it creates the list,
 * and LoadContent loads the point-sprite shader.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ShipGameData.Managers
{
    public class ParticleManager
    {
        public float PARTICLE_SIZE_DEFAULT = 1000000.0f;

        public GraphicsDevice GraphicsDevice;

        public Effect PointSpriteEffect;
        VertexDeclaration ParticleVertexDeclaration;
        List<ParticleSystem> ActiveSystems;

        public void Initialize(GraphicsDevice GraphicsDevice)
        {
            this.GraphicsDevice = GraphicsDevice;
            ActiveSystems = new List<ParticleSystem>();
        }

        public void LoadContent(ContentManager ContentManager)
        {
            ParticleVertexDeclaration = new VertexDeclaration(ParticleVertex.VertexElements);
            PointSpriteEffect = ContentManager.Load<Effect>("Shaders\\PointSprite");
        }

        public void Update(GameTime gameTime)
        {
            // While the game is paused or over, systems freeze and none are removed, though Draw
            // still renders them.
            if (GlobalManagers.GameManager.IsPaused() || GlobalManagers.GameManager.IsGameOver())
            {
                return;
            }

            for (int i = 0; i < ActiveSystems.Count; i++)
            {
                ActiveSystems[i].Update(gameTime);

                if (!ActiveSystems[i].bIsActive)
                {
                    // Stepping i back after a removal keeps the element that slid into this slot
                    // from being skipped.
                    ActiveSystems.RemoveAt(i);
                    i--;
                }
            }
        }

        public void Draw(GameTime gameTime)
        {
            SetupForParticleRendering();
            for (int i = 0; i < ActiveSystems.Count; i++)
            {
                ActiveSystems[i].Draw(gameTime);
            }
            ClearParticleRendering();
        }

        void SetupForParticleRendering()
        {
            // The point sprite shader sizes each point; it also caps the size at 2048.
            glEnable(GL_PROGRAM_POINT_SIZE);
            GraphicsDevice.BlendState = BlendState.NonPremultiplied;
            // Particles neither test nor write depth, so they are drawn over models regardless of
            // distance.
            GraphicsDevice.DepthStencilState = DepthStencilState.None;
        }

        /// <summary>
        /// Only the switches that would change later model drawing are turned back off. The depth
        /// setting stays as set above.
        /// </summary>
        void ClearParticleRendering()
        {
            glDisable(GL_PROGRAM_POINT_SIZE);
            GraphicsDevice.BlendState = BlendState.Opaque;
        }

        // MonoGame never lets a shader set the point size, so the switch is made through the GL
        // context MonoGame created, found through the SDL library it has loaded.
        const int GL_PROGRAM_POINT_SIZE = 0x8642;
        delegate void GLCapability(int Capability);
        [DllImport("libSDL2-2.0.so.0")]
        static extern IntPtr SDL_GL_GetProcAddress(string Proc);
        /// <summary>
        /// These are resolved in the static initializer; if the library or function cannot be
        /// found, a TypeInitializationException is raised and the class cannot be used.
        /// </summary>
        static readonly GLCapability glEnable = Marshal.GetDelegateForFunctionPointer<GLCapability>(SDL_GL_GetProcAddress("glEnable"));
        static readonly GLCapability glDisable = Marshal.GetDelegateForFunctionPointer<GLCapability>(SDL_GL_GetProcAddress("glDisable"));

        public ParticleSystem SpawnParticleSystem(Type SpawnClass, Vector3 SpawnLocation)
        {
            // SpawnClass needs a public parameterless constructor and must derive from
            // ParticleSystem; otherwise the call or the cast throws.
            ParticleSystem NewSystem = (ParticleSystem)Activator.CreateInstance(SpawnClass);
            NewSystem.Init();
            // Position is set after Init, so Init cannot rely on it.
            NewSystem.Position = SpawnLocation;

            // The system is returned so callers can cast it and set fields such as AttachedTo.
            ActiveSystems.Add(NewSystem);
            return NewSystem;
        }

        public void Shutdown()
        {
            ActiveSystems.Clear();
        }
    }
}
