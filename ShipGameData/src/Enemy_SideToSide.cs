/*
 * An enemy ship that keeps firing a tracking weapon aimed at the player ship while it moves.
 * Without a Target it sweeps back and forth in X around OriginX. With a Target it holds still
 * unless it is more than 5 units from the target in X, and it drifts in Z until it is within 10
 * units of a depth taken from one third of the viewport height. Initialize sets its stats,
 * starting velocity and weapon; each Update runs the base update, then Shoot, then the movement
 * rules.
 */
using System;
using Microsoft.Xna.Framework;
using ShipGameData.Weapons;

namespace ShipGameData
{
    public class Enemy_SideToSide : EnemyShip
    {
        private const float MAX_STRAFE_DISTANCE = 50.0f;
        private const float MAX_STRAFE_DISTANCE_WITH_TARGET = 5.0f;
        private const float MAX_DISTANCE_TO_TARGET = 100.0f;
        public float OriginX;
        public GameObject Target = null; 

        public override void Initialize()
        {
            base.Initialize();
            
            Scale = 5.0f;
            ModelType = ModelType.MODEL_RazorShip;
            BaseTextureID = TextureType.TEXTURE_Ship_Razor;
            ShipSpeed = 50.0f;
            CollisionSphere.Radius = 10.0f;
            Health = GlobalManagers.GameManager.GameStats.Health_Razor;

            // With ShipSpeed 50 this starts at (50, 0, -12.5): full speed in X and a quarter speed
            // in negative Z.
            Velocity = new Vector3(ShipSpeed, 0.0f, -ShipSpeed * 0.25f);
            Rotation.Y = MathHelper.ToRadians(180);

            // AssignOwner has to come before any shot, because the weapon spawns projectiles at
            // its owner's position; the tracking target is read once here, from whatever
            // PlayerShip is at that moment.
            Weapon = new EnemyWeapon_Track();
            Weapon.AssignOwner(this); 
            ((EnemyWeapon_Track)Weapon).Target = GlobalManagers.GameManager.PlayerShip;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Shoot(gameTime);

            if (Target != null)
            {
                // Velocity is cleared every frame, so within 5 units of the target in X and within
                // 10 units of the depth the ship stops completely.
                Velocity = Vector3.Zero; 
                // The X speed's sign is picked by which side of the target the ship is on, and its
                // size is always ShipSpeed.
                if (Math.Abs(Position.X - Target.Position.X) > MAX_STRAFE_DISTANCE_WITH_TARGET)
                {
                    if (Position.X < Target.Position.X)
                    {
                        Velocity = new Vector3(-ShipSpeed, 0.0f, 0.0f);
                    }
                    else
                    {
                        Velocity = new Vector3(ShipSpeed, 0.0f, 0.0f);
                    }

                }

                // One third of the viewport height in pixels (240 on a 720-high viewport) is
                // turned into world coordinates at screen X 0, and only the Z of the result is
                // used.
                float ZValue = GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * 0.33f;
                Vector3 TargetPosition = GlobalManagers.CameraManager.ScreenToWorldCoords(new Point(0, (int)ZValue));
                if (MathHelper.Distance(Position.Z, TargetPosition.Z) > 10.0f)
                {
                    // Z speed is always negative here, whatever side of the depth the ship is on.
                    Velocity.Z = -ShipSpeed * 0.25f;
                }
            }
            else
            {
                // Initialize never sets OriginX, so the band of ±50 units is centred on whatever
                // value is assigned to it, or 0 by default. Flipping X once the ship is outside
                // the band turns it back.
                if (Math.Abs(Position.X - OriginX) > MAX_STRAFE_DISTANCE)
                {
                    Velocity.X *= -1;
                }
            }
        }
    }
}
