using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData.Managers
{
    /// <summary>
    /// Camera above the play plane (Y = 0), looking straight down on it with screen-up along -Z.
    /// Every update it moves along the current level's camera track.
    /// </summary>
    public class CameraManager
    {
        /// <summary>
        /// Start height above the play plane; CameraTrack's default end position sits here.
        /// </summary>
        private const float CAMERA_HEIGHT = 250.0f;
        private const float NEAR_PLANE = 1.0f;
        private const float FAR_PLANE = 20000.0f;

        public Matrix ViewMatrix;
        public Matrix ProjectionMatrix;
        public Vector3 Position;
        public Vector3 LookAt;

        /// <summary>
        /// Radius around LookAt that the screen covers on the play plane, out to its corners.
        /// </summary>
        public float ViewRadius;
        public CameraTrack CurrentTrack = new CameraTrack();
        public Rectangle ViewportRect;

        private Viewport Viewport;
        private Plane PlayPlane = new Plane(Vector3.Up, 0.0f);

        public void Initialize(GraphicsDevice GraphicsDevice)
        {
            Viewport = GraphicsDevice.Viewport;
            ViewportRect = Viewport.Bounds;
            ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, Viewport.AspectRatio, NEAR_PLANE, FAR_PLANE);

            ResetPositioning();
        }

        /// <summary>
        /// Like the objects, the camera holds still while the game is paused or over.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (GlobalManagers.GameManager.IsPaused() || GlobalManagers.GameManager.IsGameOver())
            {
                return;
            }

            CurrentTrack.GetCamPosition(gameTime, ref Position, ref LookAt);
            UpdateView();
        }

        /// <summary>
        /// Puts the camera back at its start, above the origin.
        /// </summary>
        public void ResetPositioning()
        {
            Position = new Vector3(0, CAMERA_HEIGHT, 0);
            LookAt = Vector3.Zero;
            UpdateView();
        }

        private void UpdateView()
        {
            ViewMatrix = Matrix.CreateLookAt(Position, LookAt, Vector3.Forward);
            ViewRadius = Vector3.Distance(ScreenToWorldCoords(Point.Zero), LookAt);
        }

        /// <summary>
        /// The point of the play plane under a pixel. Pixels off the viewport give points beyond its
        /// edges.
        /// </summary>
        public Vector3 ScreenToWorldCoords(Point ScreenPoint)
        {
            Vector3 Near = Viewport.Unproject(new Vector3(ScreenPoint.X, ScreenPoint.Y, 0.0f), ProjectionMatrix, ViewMatrix, Matrix.Identity);
            Vector3 Far = Viewport.Unproject(new Vector3(ScreenPoint.X, ScreenPoint.Y, 1.0f), ProjectionMatrix, ViewMatrix, Matrix.Identity);
            Ray PixelRay = new Ray(Near, Vector3.Normalize(Far - Near));

            // The camera looks down on the plane, so every pixel's ray meets it.
            return PixelRay.Position + PixelRay.Direction * PixelRay.Intersects(PlayPlane).Value;
        }

        public Vector2 WorldToScreenCoords(Vector3 WorldPosition)
        {
            Vector3 ScreenPosition = Viewport.Project(WorldPosition, ProjectionMatrix, ViewMatrix, Matrix.Identity);
            return new Vector2(ScreenPosition.X, ScreenPosition.Y);
        }

        public bool IsPositionOnScreen(Vector3 WorldPosition)
        {
            Vector3 ScreenPosition = Viewport.Project(WorldPosition, ProjectionMatrix, ViewMatrix, Matrix.Identity);
            return ViewportRect.Contains(new Vector2(ScreenPosition.X, ScreenPosition.Y)) &&
                ScreenPosition.Z >= 0.0f && ScreenPosition.Z <= 1.0f;
        }
    }
}
