// Writes the game's content as placeholders, since the art, sound and shader sources are missing
// and MonoGame's content builder cannot run here: a flat-coloured texture, a plain box model and a
// silent looping-or-one-shot sound for every asset name the game's code loads, a SpriteFont
// rasterised from a font on the machine, and the two shaders as GLSL wrapped in MGFX effects.
// Usage: ContentGen <output Content folder> <game source folder> <font .ttf>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

static class Program
{
    static int Main(string[] args)
    {
        string OutDir = args[0], SourceDir = args[1], FontFile = args[2];

        // The asset names are read from the code that loads them, so none can be left out.
        // The reticule's origin is set in its pixels, so its texture has the 50×50 it is drawn at.
        foreach (string Name in Literals(SourceDir, "Managers/TextureManager.cs", @"""(Textures\\\\[^""]+)"""))
            Write(OutDir, Name, Xnb.Texture(Art.TextureColor(Name), Name == @"Textures\plus" ? 50 : 4));
        foreach (string Name in Literals(SourceDir, "Managers/ModelManager.cs", @"""(Models\\\\[^""]+)"""))
            Write(OutDir, Name, Xnb.Model(Art.ModelHalfSize(Name)));
        Write(OutDir, Literals(SourceDir, "Managers/UIManager.cs", @"SpriteFont>\(""([^""]+)""").Single(), Xnb.Font(File.ReadAllBytes(FontFile)));
        Write(OutDir, @"Shaders\ModelShader", Xnb.Effect(Effects.ModelShader()));
        Write(OutDir, @"Shaders\PointSprite", Xnb.Effect(Effects.PointSprite()));

        // Cues the code keeps through GetCue are paused, resumed and stopped, so they loop.
        List<string> Looping = Literals(SourceDir, "Managers/SoundManager.cs", @"GetCue\(""([^""]+)""");
        List<string> OneShot = Literals(SourceDir, "Managers/SoundManager.cs", @"PlayCue\(""([^""]+)""").Except(Looping).ToList();
        Xact.Write(Path.Combine(OutDir, "Audio"), OneShot, Looping);

        File.WriteAllText(Path.Combine(OutDir, "ContentGen.stamp"), DateTime.UtcNow.ToString("o"));
        return 0;
    }

    static List<string> Literals(string SourceDir, string File, string Pattern)
    {
        string Source = System.IO.File.ReadAllText(Path.Combine(SourceDir, File));
        return Regex.Matches(Source, Pattern).Select(m => m.Groups[1].Value.Replace(@"\\", @"\")).Distinct().ToList();
    }

    static void Write(string OutDir, string AssetName, byte[] Data)
    {
        string FilePath = Path.Combine(OutDir, AssetName.Replace('\\', Path.DirectorySeparatorChar) + ".xnb");
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllBytes(FilePath, Data);
    }
}
