/*
 * Base class for every world object. The constructor calls the virtual Initialize, where
 * subclasses set model, textures and motion, and then LoadContent, which fetches the assets those
 * settings name. Each frame, Update rebuilds Orientation from Rotation, moves the object by its
 * velocity turned into world space plus the camera track's drift, and keeps the collision sphere
 * centered through SetPosition. Draw writes matrices, texture and light values into each mesh's
 * own effect copy, then draws the mesh. bDestroy and the collision flags are only stored in this
 * class.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ShipGameData.Managers;

namespace ShipGameData
{
    public class GameObject
    {
        /// <summary>
        /// Set true to mark the object for removal; nothing in this class reads it.
        /// </summary>
        public bool bDestroy;

        public Matrix Orientation = Matrix.Identity;
        public Vector3 Position = Vector3.Zero;
        public Vector3 Rotation = Vector3.Zero;
        public Vector3 ModelRotation = Vector3.Zero;
        public Vector3 Velocity = Vector3.Zero;
        public BoundingSphere CollisionSphere = new BoundingSphere();
        /// <summary>
        /// When true, Update also moves the object along world -Z at the current track's
        /// CameraSpeed, on top of its own Velocity.
        /// </summary>
        public bool bAddCameraVelocity = true;
        public bool bIsOnScreen = false;
        public bool bDoCollision = true;
        public bool bRenderInAlpha = false;

        public Model Model;
        public ModelType ModelType = ModelType.MODEL_INVALID;
        private Texture2D BaseTexture;
        public TextureType BaseTextureID = TextureType.TEXTURE_INVALID;
        private Texture2D NormalMapTexture;
        public TextureType NormalMapTextureID = TextureType.TEXTURE_INVALID;
        public float Scale = 1.0f;
        public Vector3 VectScale = Vector3.One;

        #region Methods
        public GameObject()
        {
            // These virtual calls run the most derived overrides before any derived constructor
            // body runs. Derived field initializers have already run by then, so values set in
            // Initialize hold unless a constructor body resets them.
            Initialize();
            LoadContent();
        }

        public virtual void Initialize() { }
        public virtual void PostInit() { }
        public virtual void OnCollision(GameObject HitObject) { }
        public virtual void OnDestroy() { }

        public virtual void Update(GameTime gameTime)
        {
            Orientation = Matrix.CreateFromYawPitchRoll(Rotation.Y, Rotation.X, Rotation.Z);

            if (Velocity != Vector3.Zero)
            {
                Matrix VelocityMatrix = Matrix.Identity;
                // Velocity is relative to the object: writing it as the Forward row and
                // multiplying by Orientation rotates it into world space. For example, Velocity
                // (0,0,-50) with a 180° yaw comes out as (0,0,50).
                VelocityMatrix.Forward = Velocity;
                VelocityMatrix = VelocityMatrix * Orientation;
                // Movement is scaled by the frame's elapsed seconds, so Velocity is in units per
                // second.
                SetPosition(Position + VelocityMatrix.Forward * (float)gameTime.ElapsedGameTime.TotalSeconds);
            }

            if (bAddCameraVelocity)
            {
                SetPosition(Position + Vector3.Forward * GlobalManagers.CameraManager.CurrentTrack.CameraSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds);
            }
        }

        public void ReloadContent()
        {
            // LoadContent skips anything already loaded, so all three are cleared to make it fetch
            // them again.
            BaseTexture = null;
            NormalMapTexture = null;
            Model = null;
            LoadContent();
        }

        public virtual void LoadContent()
        {
            // Draw needs Model to be set, so an object built before ModelManager exists needs
            // LoadContent or ReloadContent called later; a model that is already loaded is kept.
            if (GlobalManagers.ModelManager == null || Model != null)
            {
                return;
            }

            Model = GlobalManagers.ModelManager.GetModel(ModelType);
            foreach (ModelMesh mesh in Model.Meshes)
            {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    //NOTE-To make things simple I am just going to do the effect all the time
                    //in the future if I need another effect for a shader (Particles for example)
                    //I will create a new AssetType.

                    meshPart.Effect = GlobalManagers.EnvironmentEffect.Clone();
                    // The clone gives each object its own effect, so the parameters Draw sets do
                    // not carry over to other objects that share the model. The technique is fixed
                    // at load time, so a later change to bRenderInAlpha takes effect only after
                    // ReloadContent.
                    if (bRenderInAlpha)
                    {
                        meshPart.Effect.CurrentTechnique = meshPart.Effect.Techniques["ModelShader_Alpha"];    
                    }
                    else
                    {
                        meshPart.Effect.CurrentTechnique = meshPart.Effect.Techniques["ModelShader"];
                    }
                    
                }
            }

            // Textures are fetched only when missing, which is why ReloadContent clears them
            // first.
            if (BaseTexture == null)
            {
                BaseTexture = GlobalManagers.TextureManager.GetTexture(BaseTextureID);
            }

            if (NormalMapTexture == null)
            {
                NormalMapTexture = GlobalManagers.TextureManager.GetTexture(NormalMapTextureID);
            }
        }

        public virtual void Draw()
        {
            foreach (ModelMesh mesh in Model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    //State Start
                    foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                    {
                        // The order applies the object's rotation, then the model's fixed
                        // rotation, then uniform and per-axis scale, then moves the result to
                        // Position.
                        Matrix WorldMatrix = Matrix.CreateFromYawPitchRoll(Rotation.Y, Rotation.X, Rotation.Z) * Matrix.CreateFromYawPitchRoll(ModelRotation.Y, ModelRotation.X, ModelRotation.Z) * Matrix.CreateScale(Scale) 
                        * Matrix.CreateScale(VectScale) * Matrix.CreateTranslation(Position);
                        effect.Parameters["World"].SetValue(WorldMatrix);
                        effect.Parameters["View"].SetValue(GlobalManagers.CameraManager.ViewMatrix);
                        effect.Parameters["Projection"].SetValue(GlobalManagers.CameraManager.ProjectionMatrix);
                        effect.Parameters["Texture"].SetValue(BaseTexture);
                        effect.Parameters["Alpha"].SetValue(1.0f);
                        // Extra parameters are chosen by pass name; passes with any other name get
                        // only the shared matrices, texture and alpha.
                        if (pass.Name == "Lights")
                        {
                            //Ambient Light
                            effect.Parameters["AmbientLightColor"].SetValue(GlobalManagers.LightManager.AmbientLightColor);

                            //Sun Light
                            effect.Parameters["DirLight0Direction"].SetValue(GlobalManagers.LightManager.WorldLight.Direction);
                            effect.Parameters["DirLight0DiffuseColor"].SetValue(GlobalManagers.LightManager.WorldLight.Color);

                            //Point Lights
                            for (int i = 0; i < GlobalManagers.LightManager.PointLights.Count; i++ )
                            {
                                PointLight CurrentLight = GlobalManagers.LightManager.PointLights[i];
                                if (CurrentLight.bEnabled == true)
                                {
                                    effect.Parameters["xLightPos"].SetValue(CurrentLight.Position);
                                    effect.Parameters["xLightPower"].SetValue(CurrentLight.Power);
                                    effect.Parameters["LightColor"].SetValue(CurrentLight.Color);
                                    effect.Parameters["xAmbient"].SetValue(0.0f);
                                }
                            }
                        }
                        else if (pass.Name == "NormalMapping")
                        {
                            // Without a normal map, this pass keeps whatever values the effect
                            // already held.
                            if (NormalMapTexture != null)
                            {
                                effect.Parameters["AmbientLightColor"].SetValue(Vector3.Zero);
                                effect.Parameters["NormalMap"].SetValue(NormalMapTexture);
                                effect.Parameters["LightPosition"].SetValue(GlobalManagers.LightManager.NormalMappingLight.Position);
                                effect.Parameters["NMAmbientLightColor"].SetValue(new Vector4(0.0f, 0.0f, 0.0f, 0.0f));
                                effect.Parameters["NMLightColor"].SetValue(new Vector4(0.3f, 0.3f, 0.3f, 0.0f));
                                effect.Parameters["Shininess"].SetValue(2.0f);
                                effect.Parameters["SpecularPower"].SetValue(10.0f);
                            }
                        }                       

                    }
                    //State End
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// All movement should go through here so the collision sphere stays centered on Position.
        /// </summary>
        public virtual void SetPosition(Vector3 NewPosition)
        {
            Position = NewPosition;
            CollisionSphere.Center = NewPosition;
        }

        /// <summary>
        /// Both vectors must be unit length; the dot product is clamped to -1..1, since rounding can
        /// put it just outside, where Acos returns NaN.
        /// The result is in degrees, 0 to 180, and is negative when To lies to the right of From.
        /// For example, From forward and To right gives -90.
        /// </summary>
        public float DegreesBetweenVectors(Vector3 To, Vector3 From)
        {
            float Angle = MathHelper.Clamp(Vector3.Dot(To, From), -1.0f, 1.0f);
            Angle = (float)Math.Acos(Angle);
            Angle = MathHelper.ToDegrees(Angle);

            // Crossing From with world up gives its right-hand side, which is (1,0,0) when From
            // points forward.
            Vector3 Cross = Vector3.Cross(From, Vector3.Up);
            if (Vector3.Dot(Cross, To) > 0)
            {
                Angle *= -1;
            }

            return Angle;
        }
        #endregion
    }
}
