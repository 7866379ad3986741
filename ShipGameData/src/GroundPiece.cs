/*
 * Base setup for ground segments: unit scale, no collision, and a Length of 3000 that subclasses
 * such as MountainGround replace after calling it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace ShipGameData
{
    class GroundPiece : GameObject
    {
        public float Length;
        public override void Initialize()
        {
            Scale = 1.0f;
            Length = 3000;
            bDoCollision = false;
        }
    }
}
