/*
 * Defines a 16-byte vertex made of a float3 position followed by one float point size, and exposes
 * the layout through IVertexType so XNA draw calls can read particle vertices.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace ShipGameData
{
    struct ParticleVertex : IVertexType
    {
        // Size of the particle vertex structure
        public static int SizeInBytes = (3 + 1) * sizeof(float);

        // Xyz for position
        public Vector3 Position;

        // W for size
        public float Size;

        /// <summary>
        /// The size element starts at 16 - 4 = 12 bytes, just after the three position floats.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(SizeInBytes - sizeof(float), VertexElementFormat.Single, VertexElementUsage.PointSize, 0),
        };

        static readonly VertexDeclaration Declaration = new VertexDeclaration(VertexElements);
        VertexDeclaration IVertexType.VertexDeclaration { get { return Declaration; } }
    }
}
