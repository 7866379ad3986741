/*
 * Plain data for one point light; by default it is disabled, white, at the origin, with range 75
 * and power 1.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData.Managers
{
    public class PointLight
    {
        public bool bEnabled;
        public Vector3 Position = Vector3.Zero;
        public Vector3 Color = Vector3.One;
        public float Range = 75f;
        public float Power = 1f;   
    }
}
