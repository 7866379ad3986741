// XNB files as MonoGame 3.8's content readers take them: uncompressed, DesktopGL platform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using StbTrueTypeSharp;

/// <summary>
/// Packs generated assets into XNB containers. Wrap writes the header and reader table and patches
/// the final length in afterwards. Texture, Model, Font and Effect each supply a body that names
/// its readers by 1-based position in that table. Texture and Font share WriteTexture for pixel
/// data. Model writes a vertex buffer, index buffer and effect after the model as shared resources,
/// which its mesh part references by number.
/// </summary>
static class Xnb
{
    const string Framework = ", MonoGame.Framework";

    static string Reader(string Name)
    {
        // Reader("Texture2DReader") gives "Microsoft.Xna.Framework.Content.Texture2DReader,
        // MonoGame.Framework".
        return "Microsoft.Xna.Framework.Content." + Name + Framework;
    }

    /// <summary>
    /// Header, reader table and shared resource count around a body that writes the main object
    /// (and then any shared resources).
    /// </summary>
    static byte[] Wrap(string[] Readers, int SharedResources, Action<BinaryWriter> Body)
    {
        MemoryStream Stream = new MemoryStream();
        BinaryWriter W = new BinaryWriter(Stream);
        W.Write("XNBd".ToCharArray());
        W.Write((byte)5);
        W.Write((byte)0);
        // File-size placeholder, overwritten once the body is written.
        W.Write(0);
        W.Write7BitEncodedInt(Readers.Length);
        foreach (string Name in Readers)
        {
            W.Write(Name);
            // Reader version 0.
            W.Write(0);
        }
        W.Write7BitEncodedInt(SharedResources);
        Body(W);
        // Offset 6 follows the four-byte tag and the two single bytes; the length covers the whole
        // file, header included.
        W.Seek(6, SeekOrigin.Begin);
        W.Write((int)Stream.Length);
        return Stream.ToArray();
    }

    /// <summary>
    /// A flat colour, Size×Size pixels of SurfaceFormat.Color.
    /// </summary>
    public static byte[] Texture(uint Rgba, int Size)
    {
        // Four bytes a pixel: Size 4 gives 64 bytes and the 50-pixel reticule 10000.
        byte[] Pixels = new byte[Size * Size * 4];
        for (int i = 0; i < Pixels.Length; i += 4)
        {
            // Unpacked from the highest byte down, so 0xFF404090 gives red 255, green 64, blue 64
            // and alpha 144.
            Pixels[i] = (byte)(Rgba >> 24);
            Pixels[i + 1] = (byte)(Rgba >> 16);
            Pixels[i + 2] = (byte)(Rgba >> 8);
            Pixels[i + 3] = (byte)Rgba;
        }
        // 1 selects the first and only reader.
        return Wrap(new[] { Reader("Texture2DReader") }, 0, W => { W.Write7BitEncodedInt(1); WriteTexture(W, Size, Size, Pixels); });
    }

    static void WriteTexture(BinaryWriter W, int Width, int Height, byte[] Pixels)
    {
        W.Write(0);         // SurfaceFormat.Color
        W.Write(Width);
        W.Write(Height);
        W.Write(1);         // mip levels
        // Byte length of the single mip level.
        W.Write(Pixels.Length);
        W.Write(Pixels);
    }

    /// <summary>
    /// One bone, one mesh with one part: a box of position, normal and texture coordinate, with a
    /// BasicEffect (which the game replaces with its own).
    /// </summary>
    public static byte[] Model(Vector3 Half)
    {
        MemoryStream Vertices = new MemoryStream();
        BinaryWriter V = new BinaryWriter(Vertices);
        List<ushort> Indices = new List<ushort>();
        Vector3[] Normals = { Vector3.UnitX, -Vector3.UnitX, Vector3.UnitY, -Vector3.UnitY, Vector3.UnitZ, -Vector3.UnitZ };
        foreach (Vector3 N in Normals)
        {
            // Two axes across the face; corners go round it.
            Vector3 U = new Vector3(N.Y, N.Z, N.X), T = Vector3.Cross(N, U);
            // For +X, U is (0,0,1) and T is (0,-1,0), so the corners go round the face x = 1
            // starting at (1,1,-1).
            Vector3[] Corners = { N - U - T, N + U - T, N + U + T, N - U + T };
            // Each vertex is eight floats, 32 bytes, so the stream length gives this face's first
            // vertex: 0, 4, 8 and so on.
            int First = (int)(Vertices.Length / 32);
            for (int c = 0; c < 4; c++)
            {
                // Corner components are ±1, so scaling by Half puts them on the box's faces.
                // Texture coordinates go (0,0), (1,0), (1,1), (0,1) round each face.
                Vector3 P = Corners[c] * Half;
                V.Write(P.X); V.Write(P.Y); V.Write(P.Z);
                V.Write(N.X); V.Write(N.Y); V.Write(N.Z);
                V.Write(c == 1 || c == 2 ? 1.0f : 0.0f); V.Write(c >= 2 ? 1.0f : 0.0f);
            }
            // XNA culls counter-clockwise triangles, so each face is wound clockwise seen from
            // outside: its cross product points inwards.
            foreach (int[] Tri in new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } })
            {
                Vector3 A = Corners[Tri[0]], B = Corners[Tri[1]], C = Corners[Tri[2]];
                // The winding is measured, not assumed, and the last two indices are swapped when
                // the natural order faces the wrong way.
                bool Clockwise = Vector3.Dot(Vector3.Cross(B - A, C - A), N) < 0;
                Indices.Add((ushort)(First + Tri[0]));
                Indices.Add((ushort)(First + (Clockwise ? Tri[1] : Tri[2])));
                Indices.Add((ushort)(First + (Clockwise ? Tri[2] : Tri[1])));
            }
        }

        // The vertex buffer reads its declaration raw, through the reader listed last.
        string[] Readers = { Reader("ModelReader"), Reader("VertexBufferReader"), Reader("IndexBufferReader"), Reader("BasicEffectReader"), Reader("VertexDeclarationReader") };
        // Three shared resources follow: vertex buffer, index buffer and basic effect, with
        // readers 2, 3 and 4.
        return Wrap(Readers, 3, W =>
        {
            W.Write7BitEncodedInt(1);
            W.Write(1u);                                    // bones
            W.Write7BitEncodedInt(0);                       // bone name
            foreach (float F in new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }) W.Write(F);
            W.Write((byte)0);                               // no parent
            W.Write(0u);                                    // no children
            W.Write(1);                                     // meshes
            W.Write7BitEncodedInt(0);                       // mesh name
            W.Write((byte)1);                               // parent bone 0
            // The sphere's radius is the distance to a corner; Half (7, 2, 7) gives √102, about
            // 10.1.
            W.Write(0f); W.Write(0f); W.Write(0f); W.Write(Half.Length());
            W.Write7BitEncodedInt(0);                       // tag
            W.Write(1);                                     // parts
            // Vertex offset 0, 24 vertices, start index 0, and 12 triangles (two per face).
            W.Write(0); W.Write(24); W.Write(0); W.Write(12);
            W.Write7BitEncodedInt(0);                       // tag
            // Shared resources 1 to 3, counted from 1.
            W.Write7BitEncodedInt(1); W.Write7BitEncodedInt(2); W.Write7BitEncodedInt(3);
            W.Write((byte)1);                               // root bone
            W.Write7BitEncodedInt(0);                       // tag

            W.Write7BitEncodedInt(2);                       // vertex buffer
            // Stride 32 and three elements, each given as offset, format, usage and usage index.
            W.Write(32); W.Write(3);
            W.Write(0); W.Write(2); W.Write(0); W.Write(0);      // Vector3 Position
            W.Write(12); W.Write(2); W.Write(3); W.Write(0);     // Vector3 Normal
            W.Write(24); W.Write(1); W.Write(2); W.Write(0);     // Vector2 TextureCoordinate
            W.Write(24u);
            W.Write(Vertices.ToArray());

            W.Write7BitEncodedInt(3);                       // index buffer
            // True selects 16-bit indices; 24 vertices fit in a ushort.
            W.Write(true);
            W.Write(Indices.Count * 2);
            foreach (ushort I in Indices) W.Write(I);

            W.Write7BitEncodedInt(4);                       // basic effect
            W.Write("");
            foreach (float F in new float[] { 1, 1, 1, 0, 0, 0, 0, 0, 0, 16, 1 }) W.Write(F);
            W.Write(false);
        });
    }

    /// <summary>
    /// Printable ASCII rasterised at 48 pixels into one white atlas whose alpha is the coverage.
    /// </summary>
    public static unsafe byte[] Font(byte[] TrueType)
    {
        // Codes 32 to 126, 95 characters, packed into one 512×512 atlas.
        const int PixelHeight = 48, AtlasWidth = 512, AtlasHeight = 512, First = 32, Last = 126;
        StbTrueType.stbtt_fontinfo Info = StbTrueType.CreateFont(TrueType, 0);
        float Scale = StbTrueType.stbtt_ScaleForPixelHeight(Info, PixelHeight);
        int Ascent, Descent, LineGap;
        StbTrueType.stbtt_GetFontVMetrics(Info, &Ascent, &Descent, &LineGap);
        // Baseline is the ascent in pixels, where glyphs sit below a row's top; line spacing adds
        // the scaled line gap.
        int Baseline = (int)Math.Round(Ascent * Scale), LineSpacing = PixelHeight + (int)Math.Round(LineGap * Scale);

        byte[] Coverage = new byte[AtlasWidth * AtlasHeight];
        List<int[]> Glyphs = new List<int[]>(), Cropping = new List<int[]>();
        List<float[]> Kerning = new List<float[]>();
        int X = 0, Y = 0;
        for (int Code = First; Code <= Last; Code++)
        {
            int Advance, Bearing, X0, Y0, X1, Y1;
            StbTrueType.stbtt_GetCodepointHMetrics(Info, Code, &Advance, &Bearing);
            StbTrueType.stbtt_GetCodepointBitmapBox(Info, Code, Scale, Scale, &X0, &Y0, &X1, &Y1);
            int Width = X1 - X0, Height = Y1 - Y0;
            // Glyphs go left to right with a one-pixel gap, moving down 49 pixels when the next
            // would pass the edge. A 20-pixel glyph at X = 500 wraps because 500 + 21 > 512.
            if (X + Width + 1 > AtlasWidth)
            {
                X = 0;
                Y += PixelHeight + 1;
            }
            fixed (byte* Atlas = Coverage)
            {
                // Renders straight into the coverage array at the glyph's place, stepping rows by
                // the atlas width.
                StbTrueType.stbtt_MakeCodepointBitmap(Info, Atlas + Y * AtlasWidth + X, Width, Height, AtlasWidth, Scale, Scale, Code);
            }
            Glyphs.Add(new[] { X, Y, Width, Height });
            // Y0 counts from the baseline and is negative above it, so a Baseline of 38 and a Y0
            // of -35 put the glyph's top 3 below the line top.
            Cropping.Add(new[] { 0, Baseline + Y0, Width, Height });
            // Left bearing, width and right bearing add up to the scaled advance: advance 26, X0 2
            // and width 20 leave 4.
            Kerning.Add(new[] { (float)X0, Width, Advance * Scale - X0 - Width });
            X += Width + 1;
        }

        byte[] Pixels = new byte[AtlasWidth * AtlasHeight * 4];
        for (int i = 0; i < Coverage.Length; i++)
        {
            // Every pixel is white, so each glyph's shape lives only in alpha.
            Pixels[i * 4] = Pixels[i * 4 + 1] = Pixels[i * 4 + 2] = 255;
            Pixels[i * 4 + 3] = Coverage[i];
        }

        string[] Readers =
        {
            Reader("SpriteFontReader"), Reader("Texture2DReader"),
            Reader("ListReader`1[[Microsoft.Xna.Framework.Rectangle" + Framework + "]]"), Reader("RectangleReader"),
            Reader("ListReader`1[[System.Char, System.Private.CoreLib]]"), Reader("CharReader"),
            Reader("ListReader`1[[Microsoft.Xna.Framework.Vector3" + Framework + "]]"), Reader("Vector3Reader"),
        };
        return Wrap(Readers, 0, W =>
        {
            // Reader 1 for the font, then reader 2 for its inline texture.
            W.Write7BitEncodedInt(1);
            W.Write7BitEncodedInt(2);
            WriteTexture(W, AtlasWidth, AtlasHeight, Pixels);
            foreach (List<int[]> Rectangles in new[] { Glyphs, Cropping })
            {
                // Reader 3 is the rectangle list; each rectangle follows as four raw ints with no
                // type id.
                W.Write7BitEncodedInt(3);
                W.Write(Rectangles.Count);
                foreach (int[] R in Rectangles) foreach (int Value in R) W.Write(Value);
            }
            W.Write7BitEncodedInt(5);
            // Same order as the glyph and cropping lists, so entry i of each belongs to character
            // 32 + i.
            W.Write(Last - First + 1);
            for (int Code = First; Code <= Last; Code++) W.Write((char)Code);
            W.Write(LineSpacing);
            // No extra spacing between characters.
            W.Write(0f);
            W.Write7BitEncodedInt(7);
            W.Write(Kerning.Count);
            foreach (float[] K in Kerning) foreach (float Value in K) W.Write(Value);
            // True announces a default character, '?', drawn for characters outside the list.
            W.Write(true);
            W.Write('?');
        });
    }

    public static byte[] Effect(byte[] Mgfx)
    {
        return Wrap(new[] { Reader("EffectReader") }, 0, W =>
        {
            // Reader 1, then the MGFX bytes behind an int length.
            W.Write7BitEncodedInt(1);
            W.Write(Mgfx.Length);
            W.Write(Mgfx);
        });
    }
}
