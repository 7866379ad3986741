/*
 * Direction and RGB color of one directional light, filled in by LightManager.Initialize.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData.Managers
{
    public class DirectionalLight
    {
        public Vector3 Direction;
        public Vector3 Color;
    }
}
