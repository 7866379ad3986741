/*
 * A projectile that, while it has a Target, turns its Y rotation toward that target on the
 * horizontal plane every update. Initialize clears Target, so the target has to be assigned after
 * Initialize for the bullet to home.
 */
using System;
using Microsoft.Xna.Framework;

namespace ShipGameData
{
    public class TrackBullet : Projectile
    {
        public GameObject Target = null;
        public override void Initialize()
        {
            base.Initialize();
            Scale = 1.0f;
            ModelType = ModelType.MODEL_TrackBullet;
            BaseTextureID = TextureType.TEXTURE_Projectile_Track;
            bRenderInAlpha = false; 

            Target = null; 
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (Target != null)
            {
                Vector3 DirectionToTarget = Target.Position - Position;
                // Y is zeroed before normalizing, so height differences don't affect the turn and
                // only yaw changes.
                DirectionToTarget.Y = 0.0f; 
                DirectionToTarget.Normalize();

                float Difference = DegreesBetweenVectors(DirectionToTarget, Orientation.Forward);

                // The whole angle the helper returns is added in a single update, converted from
                // degrees to radians, with no limit on how fast the bullet turns.
                Rotation.Y += MathHelper.ToRadians(Difference);
            }
        }
    }
}
