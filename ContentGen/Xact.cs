// XACT banks as MonoGame's AudioEngine, WaveBank and SoundBank read them: one category, one wave
// bank holding a short silent 16-bit PCM wave, and one cue a name, each playing that wave once or
// looping it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Writes the three XACT files the audio runtime loads: settings with a single category, a wave
/// bank with one silent wave, and a sound bank whose cues all play that wave. Each builder writes a
/// header whose offsets come from the byte sizes of the records after it, so resizing a record
/// means updating the constants it feeds. WAVE_BANK_NAME is written into both banks, which links
/// them.
/// </summary>
static class Xact
{
    const string WAVE_BANK_NAME = "Wave Bank";

    /// <summary>
    /// Program removes looping names from OneShot; a name in both lists would become two cues, both
    /// looping.
    /// </summary>
    public static void Write(string AudioDir, List<string> OneShot, List<string> Looping)
    {
        Directory.CreateDirectory(AudioDir);
        File.WriteAllBytes(Path.Combine(AudioDir, "Audio.xgs"), Settings());
        File.WriteAllBytes(Path.Combine(AudioDir, WAVE_BANK_NAME + ".xwb"), WaveBank());
        File.WriteAllBytes(Path.Combine(AudioDir, "Sound Bank.xsb"), SoundBank(OneShot, Looping));
    }

    static byte[] Settings()
    {
        MemoryStream S = new MemoryStream();
        BinaryWriter W = new BinaryWriter(S);
        // The header fields below add up to 77 bytes, so the 10-byte category record starts at 77
        // and the name table at 87.
        const int HEADER = 77, CATEGORY = HEADER, NAMES = HEADER + 10;
        W.Write("XGSF".ToCharArray());
        W.Write((ushort)0); W.Write((ushort)42); W.Write((ushort)0);
        W.Write(0); W.Write(0); W.Write((byte)1);
        W.Write((ushort)1);                         // categories
        W.Write((ushort)0);                         // variables
        W.Write((ushort)0); W.Write((ushort)0);
        W.Write((ushort)0); W.Write((ushort)0); W.Write((ushort)0);     // RPC curves, DSP presets and parameters
        W.Write(CATEGORY); W.Write(NAMES);
        W.Write(0); W.Write(0); W.Write(0); W.Write(0);
        W.Write(NAMES); W.Write(NAMES); W.Write(0); W.Write(0); W.Write(0);
        W.Write((byte)0xFF);                        // unlimited instances
        W.Write((ushort)0); W.Write((ushort)0);     // fades
        W.Write((byte)0); W.Write((ushort)0);
        W.Write((byte)0xB4);                        // 0 dB
        W.Write((byte)1);
        W.Write(Encoding.ASCII.GetBytes("Global\0"));
        return S.ToArray();
    }

    static byte[] WaveBank()
    {
        // 2205 samples at 22050 Hz last a tenth of a second, and at two bytes a sample take 4410
        // bytes.
        const int RATE = 22050, SAMPLES = RATE / 10;
        // The 52-byte header places the bank data at 52 (96 bytes), the entry table at 148 (24
        // bytes) and the wave data at 172.
        const int HEADER = 52, BANK_DATA = 96, ENTRY = 24, DATA = HEADER + BANK_DATA + ENTRY;
        MemoryStream S = new MemoryStream();
        BinaryWriter W = new BinaryWriter(S);
        W.Write("WBND".ToCharArray());
        W.Write(46); W.Write(44);
        W.Write(HEADER); W.Write(BANK_DATA);
        W.Write(HEADER + BANK_DATA); W.Write(ENTRY);
        W.Write(0); W.Write(0);
        W.Write(0); W.Write(0);
        W.Write(DATA); W.Write(SAMPLES * 2);

        W.Write(0);                                 // in memory
        W.Write(1);                                 // entries
        W.Write(Encoding.ASCII.GetBytes(WAVE_BANK_NAME.PadRight(64, '\0')));
        W.Write(ENTRY); W.Write(64); W.Write(4);
        W.Write(0); W.Write(0L);                    // compact format, build time

        W.Write(SAMPLES << 4);
        W.Write((1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31));    // PCM, mono, 16-bit
        W.Write(0); W.Write(SAMPLES * 2); W.Write(0); W.Write(0);
        // All-zero 16-bit samples, which play as silence.
        W.Write(new byte[SAMPLES * 2]);
        return S.ToArray();
    }

    static byte[] SoundBank(List<string> OneShot, List<string> Looping)
    {
        List<string> Cues = OneShot.Concat(Looping).ToList();
        // Names are null-terminated in cue order, so cues Fire and Music give "Fire\0Music\0", 11
        // bytes.
        byte[] Names = Encoding.ASCII.GetBytes(string.Join("\0", Cues) + "\0");
        const int HEADER = 74, WAVE_BANKS = HEADER, CUES = WAVE_BANKS + 64;
        // Each simple cue takes 5 bytes, the one-shot sound 12, the looping sound 19 and its event
        // 17. With three cues, the sounds start at 153 and 165, the event at 184 and the names at
        // 201.
        int OneShotSound = CUES + Cues.Count * 5, LoopingSound = OneShotSound + 12, Events = LoopingSound + 19, CueNames = Events + 17;

        MemoryStream S = new MemoryStream();
        BinaryWriter W = new BinaryWriter(S);
        W.Write("SDBK".ToCharArray());
        W.Write((ushort)0); W.Write((ushort)43); W.Write((ushort)0);
        W.Write(0); W.Write(0); W.Write((byte)1);
        // Cue counts and Names.Length are written as ushorts, so neither may pass 65535.
        W.Write((ushort)Cues.Count);                // simple cues
        W.Write((ushort)0);                         // complex cues
        W.Write((ushort)0); W.Write((ushort)Cues.Count);
        W.Write((byte)1);                           // wave banks
        W.Write((ushort)2);                         // sounds
        W.Write((ushort)Names.Length); W.Write((ushort)0);
        W.Write(CUES); W.Write(0); W.Write(CueNames);
        W.Write(0); W.Write(0); W.Write(0);
        W.Write(WAVE_BANKS);
        W.Write(0); W.Write(0); W.Write(OneShotSound);

        W.Write(Encoding.ASCII.GetBytes(WAVE_BANK_NAME.PadRight(64, '\0')));
        foreach (string Cue in Cues)
        {
            W.Write((byte)0);
            // Each cue is a flag byte and the offset of the sound it plays.
            W.Write(Looping.Contains(Cue) ? LoopingSound : OneShotSound);
        }

        // Simple sound: category 0, 0 dB, no pitch, track 0 of wave bank 0.
        W.Write((byte)0x00); W.Write((ushort)0); W.Write((byte)0xB4); W.Write((short)0); W.Write((byte)0); W.Write((ushort)0);
        W.Write((ushort)0); W.Write((byte)0);

        // Complex sound with one clip whose one event plays track 0 looping for ever.
        W.Write((byte)0x01); W.Write((ushort)0); W.Write((byte)0xB4); W.Write((short)0); W.Write((byte)0); W.Write((ushort)0);
        W.Write((byte)1);
        W.Write((byte)0xB4); W.Write(Events); W.Write((ushort)0); W.Write((ushort)0);
        W.Write((byte)1);
        W.Write(1u); W.Write((ushort)0); W.Write((byte)0); W.Write((byte)0);
        W.Write((ushort)0); W.Write((byte)0); W.Write((byte)255);
        W.Write((ushort)0); W.Write((ushort)0);

        W.Write(Names);
        return S.ToArray();
    }
}
