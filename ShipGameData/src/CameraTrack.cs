/*
 * Slides the camera and its look-at point together along negative Z at CameraSpeed units per
 * second, and stops once the camera is within 10 units of EndPosition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using ShipGameData.Managers;

namespace ShipGameData
{
    public class CameraTrack
    {
        private Vector3 StartPosition = new Vector3(0, 0, 0);
        private const float CLOSE_ENOUGH_DISTANCE = 10.0f;

        public Vector3 EndPosition = new Vector3(0, 250, 0);
        public float CameraSpeed = 20.0f;

        public void GetCamPosition(GameTime gameTime, ref Vector3 CamPosition, ref Vector3 CamLookAt)
        {
            if ((CamPosition - EndPosition).Length() < CLOSE_ENOUGH_DISTANCE )
                return;

            // Scaled by frame time, so at the default speed of 20 a 50 ms frame moves both points
            // 1 unit.
            float ThrustVelocity = CameraSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

            CamPosition.Z -= ThrustVelocity;
            CamLookAt.Z -= ThrustVelocity;
        }
    }
}
