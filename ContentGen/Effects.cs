// The game's two shaders, written as GLSL and wrapped as MGFX (version 10, OpenGL profile).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Builds the game's two effects as MGFX byte streams. Each public method declares its parameters,
/// the constant buffers that pack some of them into vec4 register arrays, the GLSL shaders and the
/// techniques with their passes. It then hands all of these to Mgfx, which serialises them.
/// Everything is referred to by position: buffer member lists and sampler Parameter fields index
/// Parameters, shader ConstantBuffers index the buffer list, and pass shader numbers index the
/// Shaders array. Reordering any of these arrays means updating every index that points into it.
/// </summary>
static class Effects
{
    /// <summary>
    /// Type codes written for each parameter's class and element type.
    /// </summary>
    const byte SCALAR = 0, VECTOR = 1, MATRIX = 2, OBJECT = 3;
    const byte SINGLE = 3, TEXTURE2D = 7;
    /// <summary>
    /// Usage written with each shader attribute, so vertex elements can be bound to the GLSL
    /// attribute names.
    /// </summary>
    const byte USAGE_POSITION = 0, USAGE_TEXCOORD = 2, USAGE_NORMAL = 3, USAGE_POINTSIZE = 10;

    /// <summary>
    /// Rows sets how many 16-byte registers the parameter takes in a constant buffer. Initial holds
    /// the floats written after a SINGLE parameter's header; textures leave it null.
    /// </summary>
    class Parameter { public string Name; public byte Class, Type, Rows, Columns; public float[] Initial; }
    /// <summary>
    /// Parameter is the index into the Parameters array of the texture this sampler reads.
    /// </summary>
    class Sampler { public string GlslName; public byte Slot; public int Parameter; }
    class Shader
    {
        public bool IsVertex; public string Glsl;
        /// <summary>
        /// ConstantBuffers holds indices into the buffer list given to Mgfx.
        /// </summary>
        public Sampler[] Samplers = new Sampler[0]; public int[] ConstantBuffers = new int[0];
        public (string Name, byte Usage)[] Attributes = new (string, byte)[0];
    }
    /// <summary>
    /// VertexShader and PixelShader index the Shaders array. A null Blend or Depth means the pass
    /// writes no block of that kind, as in the point-sprite pass.
    /// </summary>
    class Pass { public string Name; public int VertexShader, PixelShader; public byte[] Blend, Depth; }

    static Parameter Matrix(string Name) => new Parameter { Name = Name, Class = MATRIX, Type = SINGLE, Rows = 4, Columns = 4, Initial = new float[16] };
    static Parameter Texture(string Name) => new Parameter { Name = Name, Class = OBJECT, Type = TEXTURE2D };
    /// <summary>
    /// One float gives a scalar and two to four give a vector, so Value("AmbientLightColor", 0, 0,
    /// 0) is a 1×3 vector starting at zero.
    /// </summary>
    static Parameter Value(string Name, params float[] Initial) => new Parameter
    {
        Name = Name, Class = Initial.Length == 1 ? SCALAR : VECTOR, Type = SINGLE, Rows = 1, Columns = (byte)Initial.Length, Initial = Initial
    };

    // Blend states: (colour/alpha source, destination), added.
    const byte ONE = 0, ZERO = 1, SOURCE_ALPHA = 4;
    /// <summary>
    /// Source and Destination each appear twice, so colour and alpha blend the same way.
    /// </summary>
    static byte[] Blend(byte Source, byte Destination)
    {
        return new byte[] { 0, Destination, Source, 255, 255, 255, 255, 0, Destination, Source, 15, 15, 15, 15, 255, 255, 255, 255 };
    }
    // Depth test on, less-or-equal so a second pass over the same surface passes; stencil off.
    static byte[] Depth(bool Write)
    {
        // Write only decides whether the pass updates depth; the normal-mapping pass passes false
        // so its added layer leaves depth as the first pass laid it.
        return new byte[] { 0, 0, 0, 0, 1, 3, (byte)(Write ? 1 : 0), 0, 0, 0, 0, 0, 0, 0, 0, 255, 255, 255, 255, 0, 255, 255, 255, 255, 0 };
    }

    /// <summary>
    /// Appended after each vertex shader sets gl_Position. It scales y and offsets xy by posFixup,
    /// which lies outside any constant buffer written here, then maps z from 0..w to -w..w. For
    /// example, z = 0 gives -w and z = w gives w.
    /// </summary>
    const string VertexEnd = @"
    gl_Position.y = gl_Position.y * posFixup.y;
    gl_Position.xy += posFixup.zw * gl_Position.ww;
    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
";

    /// <summary>
    /// Models: textured, lit by the ambient colour, the sun and a point light in "Lights"; the
    /// "NormalMapping" pass adds the normal-mapped light on top. The "_Alpha" technique blends.
    /// </summary>
    public static byte[] ModelShader()
    {
        // Positions matter: 0 to 2 form the vertex buffer, 3 and 12 are the textures the samplers
        // read, and the rest fill the pixel buffer.
        Parameter[] Parameters =
        {
            Matrix("World"), Matrix("View"), Matrix("Projection"), Texture("Texture"), Value("Alpha", 1),
            Value("AmbientLightColor", 0, 0, 0), Value("DirLight0Direction", 0, -1, 0), Value("DirLight0DiffuseColor", 0, 0, 0),
            Value("xLightPos", 0, 0, 0), Value("xLightPower", 0), Value("LightColor", 0, 0, 0), Value("xAmbient", 0),
            Texture("NormalMap"), Value("LightPosition", 0, 0, 0), Value("NMAmbientLightColor", 0, 0, 0, 0),
            Value("NMLightColor", 0, 0, 0, 0), Value("Shininess", 0), Value("SpecularPower", 10),
        };
        // Three 4×4 matrices of 64 bytes each make 192 bytes, the 12 registers of
        // vs_uniforms_vec4.
        int[] VertexUniforms = { 0, 1, 2 };
        // Thirteen one-row values take one register each in this order, so Alpha lands in register
        // 0 and SpecularPower in 12, matching PixelHeader's #defines. Index 12, the normal map, is
        // a texture and is skipped.
        int[] PixelUniforms = { 4, 5, 6, 7, 8, 9, 10, 11, 13, 14, 15, 16, 17 };

        // Declared identically in the vertex and both pixel shaders so the interpolated values
        // link by name.
        const string Varyings = "varying vec2 vTexCoord;\nvarying vec3 vNormal;\nvarying vec3 vWorldPos;\n";
        string PixelHeader = "#version 120\nuniform vec4 ps_uniforms_vec4[13];\nuniform sampler2D ps_s0;\nuniform sampler2D ps_s1;\n" + Varyings + @"
#define Alpha ps_uniforms_vec4[0].x
#define AmbientLightColor ps_uniforms_vec4[1].xyz
#define DirLight0Direction ps_uniforms_vec4[2].xyz
#define DirLight0DiffuseColor ps_uniforms_vec4[3].xyz
#define xLightPos ps_uniforms_vec4[4].xyz
#define xLightPower ps_uniforms_vec4[5].x
#define LightColor ps_uniforms_vec4[6].xyz
#define xAmbient ps_uniforms_vec4[7].x
#define LightPosition ps_uniforms_vec4[8].xyz
#define NMAmbientLightColor ps_uniforms_vec4[9]
#define NMLightColor ps_uniforms_vec4[10]
#define Shininess ps_uniforms_vec4[11].x
#define SpecularPower ps_uniforms_vec4[12].x
";
        // Rebuilds each matrix from four consecutive registers. It keeps the world position for
        // the pixel lighting and turns the normal with w = 0 so translation leaves it alone.
        Shader Vertex = new Shader
        {
            IsVertex = true, ConstantBuffers = new[] { 0 },
            Attributes = new[] { ("vs_v0", USAGE_POSITION), ("vs_v1", USAGE_NORMAL), ("vs_v2", USAGE_TEXCOORD) },
            Glsl = "#version 120\nuniform vec4 vs_uniforms_vec4[12];\nuniform vec4 posFixup;\nattribute vec4 vs_v0;\nattribute vec4 vs_v1;\nattribute vec4 vs_v2;\n" + Varyings + @"
void main()
{
    mat4 World = mat4(vs_uniforms_vec4[0], vs_uniforms_vec4[1], vs_uniforms_vec4[2], vs_uniforms_vec4[3]);
    mat4 View = mat4(vs_uniforms_vec4[4], vs_uniforms_vec4[5], vs_uniforms_vec4[6], vs_uniforms_vec4[7]);
    mat4 Projection = mat4(vs_uniforms_vec4[8], vs_uniforms_vec4[9], vs_uniforms_vec4[10], vs_uniforms_vec4[11]);
    vec4 WorldPos = vec4(vs_v0.xyz, 1.0) * World;
    vWorldPos = WorldPos.xyz;
    vNormal = (vec4(vs_v1.xyz, 0.0) * World).xyz;
    vTexCoord = vs_v2.xy;
    gl_Position = WorldPos * View * Projection;" + VertexEnd,
        };
        // Sums ambient, sun and point light; the point light uses direction only, not distance. A
        // normal of (0,1,0) under DirLight0Direction (0,-1,0) has a dot product of 1, so it gets
        // the full DirLight0DiffuseColor.
        Shader Lights = new Shader
        {
            Samplers = new[] { new Sampler { GlslName = "ps_s0", Slot = 0, Parameter = 3 } }, ConstantBuffers = new[] { 1 },
            Glsl = PixelHeader + @"
void main()
{
    vec4 Color = texture2D(ps_s0, vTexCoord);
    vec3 Normal = normalize(vNormal);
    vec3 ToPointLight = xLightPos - vWorldPos;
    vec3 Light = AmbientLightColor + xAmbient
        + max(dot(Normal, -normalize(DirLight0Direction)), 0.0) * DirLight0DiffuseColor
        + LightColor * xLightPower * max(dot(Normal, normalize(ToPointLight)), 0.0);
    gl_FragColor = vec4(Color.rgb * Light, Color.a * Alpha);
}
",
        };
        // Unpacks the normal map from 0..1 to -1..1 and tilts the normal by it, so a texel of
        // (0.5, 0.5, 1) leaves it unchanged. The half vector takes straight up as the view
        // direction, and the 0.0001 floor keeps pow's base above zero. The result is scaled by
        // texture alpha and Alpha.
        Shader NormalMapping = new Shader
        {
            Samplers = new[] { new Sampler { GlslName = "ps_s0", Slot = 0, Parameter = 3 }, new Sampler { GlslName = "ps_s1", Slot = 1, Parameter = 12 } },
            ConstantBuffers = new[] { 1 },
            Glsl = PixelHeader + @"
void main()
{
    vec4 Color = texture2D(ps_s0, vTexCoord);
    vec3 Bump = texture2D(ps_s1, vTexCoord).xyz * 2.0 - 1.0;
    vec3 Normal = normalize(normalize(vNormal) + vec3(Bump.x, 0.0, -Bump.y));
    vec3 ToLight = normalize(LightPosition - vWorldPos);
    vec3 Half = normalize(ToLight + vec3(0.0, 1.0, 0.0));
    float Diffuse = max(dot(Normal, ToLight), 0.0);
    float Specular = Shininess * pow(max(dot(Normal, Half), 0.0001), SpecularPower);
    vec3 Light = (NMAmbientLightColor.rgb + NMLightColor.rgb * Diffuse) * Color.rgb + NMLightColor.rgb * Specular;
    gl_FragColor = vec4(Light * Color.a * Alpha, 0.0);
}
",
        };
        // One pass object shared by both techniques. It redraws the geometry with ONE, ONE
        // blending, adding its light onto the Lights pass, and it passes the depth test over that
        // same surface.
        Pass NormalMappingPass = new Pass { Name = "NormalMapping", VertexShader = 0, PixelShader = 2, Blend = Blend(ONE, ONE), Depth = Depth(false) };
        // The techniques differ only in the Lights blend: the plain one replaces the target, while
        // _Alpha adds colour weighted by source alpha.
        var Techniques = new[]
        {
            ("ModelShader", new[] { new Pass { Name = "Lights", VertexShader = 0, PixelShader = 1, Blend = Blend(ONE, ZERO), Depth = Depth(true) }, NormalMappingPass }),
            ("ModelShader_Alpha", new[] { new Pass { Name = "Lights", VertexShader = 0, PixelShader = 1, Blend = Blend(SOURCE_ALPHA, ONE), Depth = Depth(true) }, NormalMappingPass }),
        };
        // The order of this buffer list fixes the indices 0 and 1 that the shaders'
        // ConstantBuffers name.
        return Mgfx(Parameters, new[] { ("vs_uniforms_vec4", VertexUniforms), ("ps_uniforms_vec4", PixelUniforms) },
            new[] { Vertex, Lights, NormalMapping }, Techniques);
    }

    /// <summary>
    /// Particles: each point a sprite textured over gl_PointCoord, its size falling with the
    /// square of the distance, capped at 2048 pixels, and faded by xCurrentFade.
    /// </summary>
    public static byte[] PointSprite()
    {
        // xCurrentFade, index 4, is the only pixel-buffer member, so it lands in
        // ps_uniforms_vec4[0].
        Parameter[] Parameters = { Matrix("xWorld"), Matrix("xView"), Matrix("xProjection"), Texture("xTexture"), Value("xCurrentFade", 1) };
        // The point size is vs_v1.x over w² + 1. A size of 1000 at w = 10 gives 1000 / 101, about
        // 9.9 pixels, and the + 1 keeps w = 0 from dividing by zero.
        Shader Vertex = new Shader
        {
            IsVertex = true, ConstantBuffers = new[] { 0 },
            Attributes = new[] { ("vs_v0", USAGE_POSITION), ("vs_v1", USAGE_POINTSIZE) },
            Glsl = @"#version 120
uniform vec4 vs_uniforms_vec4[12];
uniform vec4 posFixup;
attribute vec4 vs_v0;
attribute vec4 vs_v1;
void main()
{
    mat4 World = mat4(vs_uniforms_vec4[0], vs_uniforms_vec4[1], vs_uniforms_vec4[2], vs_uniforms_vec4[3]);
    mat4 View = mat4(vs_uniforms_vec4[4], vs_uniforms_vec4[5], vs_uniforms_vec4[6], vs_uniforms_vec4[7]);
    mat4 Projection = mat4(vs_uniforms_vec4[8], vs_uniforms_vec4[9], vs_uniforms_vec4[10], vs_uniforms_vec4[11]);
    gl_Position = vec4(vs_v0.xyz, 1.0) * World * View * Projection;
    gl_PointSize = min(vs_v1.x / (gl_Position.w * gl_Position.w + 1.0), 2048.0);" + VertexEnd,
        };
        // gl_PointCoord runs 0 to 1 across the sprite, spreading the whole texture over it; only
        // alpha is faded.
        Shader Pixel = new Shader
        {
            Samplers = new[] { new Sampler { GlslName = "ps_s0", Slot = 0, Parameter = 3 } }, ConstantBuffers = new[] { 1 },
            Glsl = @"#version 120
uniform vec4 ps_uniforms_vec4[1];
uniform sampler2D ps_s0;
void main()
{
    vec4 Color = texture2D(ps_s0, gl_PointCoord);
    gl_FragColor = vec4(Color.rgb, Color.a * ps_uniforms_vec4[0].x);
}
",
        };
        var Techniques = new[] { ("PointSprites", new[] { new Pass { Name = "PointSprite", VertexShader = 0, PixelShader = 1 } }) };
        return Mgfx(Parameters, new[] { ("vs_uniforms_vec4", new[] { 0, 1, 2 }), ("ps_uniforms_vec4", new[] { 4 }) },
            new[] { Vertex, Pixel }, Techniques);
    }

    /// <summary>
    /// Writes constant buffers, shaders, parameters and techniques in that fixed order, closes with
    /// an "MGFX" tag, then puts the header in front. Strings use BinaryWriter's length-prefixed
    /// form unless noted.
    /// </summary>
    static byte[] Mgfx(Parameter[] Parameters, (string Name, int[] Members)[] ConstantBuffers, Shader[] Shaders, (string Name, Pass[] Passes)[] Techniques)
    {
        MemoryStream Stream = new MemoryStream();
        BinaryWriter W = new BinaryWriter(Stream);
        W.Write(ConstantBuffers.Length);
        foreach (var Buffer in ConstantBuffers)
        {
            // Each parameter takes whole 16-byte registers.
            W.Write(Buffer.Name);
            // Offset grows by Rows × 16 per member, so the vertex buffer {0, 1, 2} gets offsets 0,
            // 64 and 128 and a size of 192.
            int Offset = 0;
            MemoryStream Members = new MemoryStream();
            BinaryWriter M = new BinaryWriter(Members);
            foreach (int Index in Buffer.Members)
            {
                M.Write(Index);
                M.Write((ushort)Offset);
                Offset += Parameters[Index].Rows * 16;
            }
            // Members are gathered in a side stream because the total size must be written before
            // them.
            W.Write((short)Offset);
            W.Write(Buffer.Members.Length);
            W.Write(Members.ToArray());
        }

        W.Write(Shaders.Length);
        foreach (Shader S in Shaders)
        {
            W.Write(S.IsVertex);
            // A plain int length precedes raw ASCII bytes, so character count equals byte count
            // only while the GLSL is ASCII.
            W.Write(S.Glsl.Length);
            W.Write(Encoding.ASCII.GetBytes(S.Glsl));
            W.Write((byte)S.Samplers.Length);
            foreach (Sampler Sm in S.Samplers)
            {
                W.Write((byte)0);           // 2D
                // The same slot number fills both slot fields.
                W.Write(Sm.Slot);
                W.Write(Sm.Slot);
                W.Write(false);             // no sampler state of its own
                W.Write(Sm.GlslName);
                // Cast to a byte, so a sampler's parameter index must stay below 256.
                W.Write((byte)Sm.Parameter);
            }
            W.Write((byte)S.ConstantBuffers.Length);
            foreach (int Index in S.ConstantBuffers) W.Write((byte)Index);
            W.Write((byte)S.Attributes.Length);
            foreach (var A in S.Attributes)
            {
                W.Write(A.Name);
                // Each attribute then gets a zero usage index and a zero short.
                W.Write(A.Usage);
                W.Write((byte)0);
                W.Write((short)0);
            }
        }

        W.Write(Parameters.Length);
        foreach (Parameter P in Parameters)
        {
            W.Write(P.Class);
            W.Write(P.Type);
            W.Write(P.Name);
            W.Write("");
            W.Write(0);                     // annotations
            W.Write(P.Rows);
            W.Write(P.Columns);
            W.Write(0);                     // elements
            W.Write(0);                     // struct members
            // Only SINGLE parameters carry values; a texture writes none.
            if (P.Type == SINGLE) foreach (float F in P.Initial) W.Write(F);
        }

        W.Write(Techniques.Length);
        foreach (var T in Techniques)
        {
            W.Write(T.Name);
            W.Write(0);
            W.Write(T.Passes.Length);
            foreach (Pass P in T.Passes)
            {
                W.Write(P.Name);
                W.Write(0);
                W.Write(P.VertexShader);
                W.Write(P.PixelShader);
                // Three optional blocks follow each pass: blend, depth, and a third that is always
                // absent. A false flag marks a missing one.
                foreach (byte[] State in new[] { P.Blend, P.Depth, null })
                {
                    W.Write(State != null);
                    if (State != null) W.Write(State);
                }
            }
        }
        W.Write("MGFX".ToCharArray());

        // Effects are cached by their key, so it is made from the content.
        byte[] Body = Stream.ToArray();
        MemoryStream Result = new MemoryStream();
        BinaryWriter R = new BinaryWriter(Result);
        R.Write("MGFX".ToCharArray());
        // Version 10 and profile 0, then an int key.
        R.Write((byte)10);
        R.Write((byte)0);
        // The key is the first four bytes of the body's SHA-256, so identical bodies give
        // identical keys.
        R.Write(BitConverter.ToInt32(System.Security.Cryptography.SHA256.HashData(Body), 0));
        R.Write(Body);
        return Result.ToArray();
    }
}
