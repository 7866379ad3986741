using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ShipGameData.Managers
{
    /// <summary>
    /// Owns every live particle system. It advances them while play runs and draws them all
    /// together under one point-sprite render state.
    /// </summary>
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
            ParticleVertexDeclaration = new VertexDeclaration(GraphicsDevice, ParticleVertex.VertexElements);
            PointSpriteEffect = ContentManager.Load<Effect>("Shaders\\PointSprite");
        }

        public void Update(GameTime gameTime)
        {
            // While paused or after game over, systems are neither advanced nor removed, so they
            // stay frozen but are still drawn.
            if (GlobalManagers.GameManager.IsPaused() || GlobalManagers.GameManager.IsGameOver())
            {
                return;
            }

            for (int i = 0; i < ActiveSystems.Count; i++)
            {
                ActiveSystems[i].Update(gameTime);

                // A finished system is dropped right after its last update. Stepping i back keeps
                // the next system from being skipped once RemoveAt shifts the list down.
                if (!ActiveSystems[i].bIsActive)
                {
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
            GraphicsDevice.VertexDeclaration = ParticleVertexDeclaration;
            GraphicsDevice.RenderState.PointSpriteEnable = true;
            GraphicsDevice.RenderState.AlphaBlendEnable = true;
            GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            GraphicsDevice.RenderState.AlphaTestEnable = true;
            // Depth testing is off, so particles are never hidden by models and overlapping
            // sprites blend in draw order.
            GraphicsDevice.RenderState.DepthBufferEnable = false;
            GraphicsDevice.RenderState.PointSizeMax = 2048;
        }

        /// <summary>
        /// Only the switches that would change later model drawing are turned back off. The vertex
        /// declaration, blend factors and depth setting stay as set above.
        /// </summary>
        void ClearParticleRendering()
        {
            GraphicsDevice.RenderState.PointSpriteEnable = false;
            GraphicsDevice.RenderState.AlphaBlendEnable = false;
            GraphicsDevice.RenderState.AlphaTestEnable = false;
        }

        public ParticleSystem SpawnParticleSystem(Type SpawnClass, Vector3 SpawnLocation)
        {
            // SpawnClass must be a ParticleSystem subtype with a public parameterless constructor.
            // Init runs before Position is assigned.
            ParticleSystem NewSystem = (ParticleSystem)Activator.CreateInstance(SpawnClass);
            NewSystem.Init();
            NewSystem.Position = SpawnLocation;

            ActiveSystems.Add(NewSystem);
            return NewSystem;
        }

        public void Shutdown()
        {
            ActiveSystems.Clear();
        }
    }
}
