/*
 * Flyby enemy driven by a small state machine. It first steers toward one of three screen points,
 * chosen by TravelPoint and projected into the world each frame. Once within 10 units it fixes an
 * exit target chosen by ExitDecision, turns smoothly toward it, and is flagged for removal when
 * its collision sphere lies wholly outside twice the view radius around the camera. Steering only
 * changes Rotation.Y, and GameObject.Update turns the inherited local velocity into world motion.
 * TravelPoint and ExitDecision are public and are read when each state needs them, so they must be
 * set before then.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ShipGameData.Weapons;

namespace ShipGameData
{
    public class Enemy_FlyByToPoint : Enemy_FlyBy
    {
        /// <summary>
        /// Expected to be 1 to 3; any other value leaves the target at screen pixel (0,0), the
        /// top-left corner.
        /// </summary>
        public int TravelPoint;
        /// <summary>
        /// 0 exits straight along +Z, 1 to 5 pick a fixed exit point, and 6 picks among those five
        /// at random; any other value leaves EndPosition at its default, the world origin.
        /// </summary>
        public int ExitDecision;

        /// <summary>
        /// Viewport fractions, x of width and y of height, so (0.5, 0.5) is the screen center.
        /// </summary>
        Vector2 POINT_1 = new Vector2(0.3f, 0.5f);
        Vector2 POINT_2 = new Vector2(0.5f, 0.5f);
        Vector2 POINT_3 = new Vector2(0.7f, 0.5f);

        /// <summary>
        /// Each exit point lies beyond the 0 to 1 range on at least one axis, so it is off screen;
        /// for example, -0.5 is half a screen-width left of the left edge.
        /// </summary>
        Vector2 EXIT_POINT_1 = new Vector2(-0.5f, 0.3f);
        Vector2 EXIT_POINT_2 = new Vector2(0.0f, 1.2f);
        Vector2 EXIT_POINT_3 = new Vector2(0.5f, 1.2f);
        Vector2 EXIT_POINT_4 = new Vector2(1.0f, 1.2f);
        Vector2 EXIT_POINT_5 = new Vector2(1.5f, 0.3f);

        Vector3 TravelPosition;
        Vector3 EndPosition;

        enum State
        {
            Idle,
            SelectingPoint,
            TravelingToScreenPoint,
            TravelingToEnd
        };
        State CurState;

        public override void Initialize()
        {
            base.Initialize();
            CurState = State.TravelingToScreenPoint;
        }

        public override void UpdateAI(GameTime gameTime)
        {
            base.UpdateAI(gameTime);

            switch (CurState)
            {
                case State.TravelingToScreenPoint:
                    // The target is recomputed every frame because the camera moves, so the same
                    // screen point maps to a new world position.
                    UpdateTravelPosition();
                    // The exit target is fixed once, here; SetEndPosition is not called again
                    // after the state changes.
                    if (Vector3.Distance(Position, TravelPosition) < 10)
                    {
                        SetEndPosition();
                        CurState = State.TravelingToEnd;
                    }
                    break;

                case State.TravelingToEnd:
                    Vector3 ToEnd = EndPosition - Position;
                    ToEnd.Normalize();

                    Vector3 ForwardVect = Orientation.Forward;
                    bool bIsRight = false;
                    Vector3 RightVect = Orientation.Right;
                    // A positive dot with the right vector means the target is on the ship's
                    // right, and lowering yaw turns the ship right.
                    if (Vector3.Dot(ToEnd, RightVect) > 0)
                    {
                        bIsRight = true;
                    }

                    // Rounding can put the dot product of two unit vectors just past one, where
                    // Acos gives NaN; the clamp keeps it in range.
                    float Angle = MathHelper.Clamp(Vector3.Dot(ToEnd, ForwardVect), -1.0f, 1.0f);
                    Angle = (float)Math.Acos(Angle);
                    // The turn rate is proportional to the angle still left, so the ship eases
                    // onto its heading. With 90° left (1.571 rad), ToRadians(200) ≈ 3.491 and a
                    // 1/60 s frame, it turns about 0.091 rad (5.2°) this frame.
                    float TotalAngle = Angle * MathHelper.ToRadians(200) * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (bIsRight)
                    {
                        Rotation.Y -= TotalAngle;
                    }
                    else
                    {
                        Rotation.Y += TotalAngle;
                    }

                    BoundingSphere CameraSphere = new BoundingSphere(GlobalManagers.CameraManager.LookAt, GlobalManagers.CameraManager.ViewRadius * 2);
                    // This uses the same sphere as EnemyShip.HasLeftScreen, but removal here does
                    // not depend on which way the player faces.
                    if (CameraSphere.Contains(CollisionSphere) == ContainmentType.Disjoint)
                    {
                        bDestroy = true;
                    }

                    break;
            }
        }

        void UpdateTravelPosition()
        {
            Point ScreenPoint = new Point();
            switch (TravelPoint)
            {
                case 1:
                    ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * POINT_1.X);
                    ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * POINT_1.Y);
                    break;
                case 2:
                    ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * POINT_2.X);
                    ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * POINT_2.Y);
                    break;
                case 3:
                    ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * POINT_3.X);
                    ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * POINT_3.Y);
                    break;
            }

            TravelPosition = GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenPoint);
            Vector3 ToTravelPosition = TravelPosition - Position;
            // Height is dropped so that only a yaw angle is computed.
            ToTravelPosition.Y = 0;
            ToTravelPosition.Normalize();

            float Angle = DegreesBetweenVectors(ToTravelPosition, Orientation.Forward);
            // Within 5° the heading is left alone; beyond that the whole angle is applied at once,
            // so the ship snaps to face the point. DegreesBetweenVectors is negative for a target
            // on the right, so adding it lowers yaw and turns right.
            if (Math.Abs(Angle) > 5)
            {
                Rotation.Y += MathHelper.ToRadians(Angle);
            }
        }

        void SetEndPosition()
        {
            Point ScreenPoint = new Point();
            switch (ExitDecision)
            {
                case 0:
                    // A straight-line target 2000 units along world +Z from where the state
                    // changed.
                    EndPosition = Position + new Vector3(0,0,2000);
                    break;

                case 1:
                    ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_1.X);
                    ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_1.Y);
                    EndPosition = GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenPoint);
                    break;

                case 2:
                    ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_2.X);
                    ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_2.Y);
                    EndPosition = GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenPoint);
                    break;

                case 3:
                    ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_3.X);
                    ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_3.Y);
                    EndPosition = GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenPoint);
                    break;

                case 4:
                    ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_4.X);
                    ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_4.Y);
                    EndPosition = GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenPoint);
                    break;

                case 5:
                    ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_5.X);
                    ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_5.Y);
                    EndPosition = GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenPoint);
                    break;

                case 6:
                    // The inner switch handles only 1 to 5; any other value leaves ScreenPoint at
                    // (0,0).
                    int Decision = GlobalManagers.RandClass.Next(1,6);
                    switch (Decision)
                    {
                        case 1:
                            ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_1.X);
                            ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_1.Y);
                            break;

                        case 2:
                            ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_2.X);
                            ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_2.Y);
                            break;

                        case 3:
                            ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_3.X);
                            ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_3.Y);
                            break;

                        case 4:
                            ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_4.X);
                            ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_4.Y);
                            break;

                        case 5:
                            ScreenPoint.X = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * EXIT_POINT_5.X);
                            ScreenPoint.Y = (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * EXIT_POINT_5.Y);
                            break;
                    }

                    // The exit point is projected into the world only once, so unlike the travel
                    // target it does not follow the camera afterward.
                    EndPosition = GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenPoint);
                    break;
            }
        }
    }
}
