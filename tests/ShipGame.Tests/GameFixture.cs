using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using ShipGameData;
using Stubs;
using Xunit;

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

/// <summary>
/// The one game of the test run (MonoGame allows one a process), started as Program starts it:
/// the ShipGame with the keyboard-driven controller attached. Tests press keys on the keyboard
/// the controller reads and step the game a frame at a time.
/// </summary>
public class GameFixture : IDisposable
{
    public readonly global::ShipGame.ShipGame Game;
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "shipgame-tests-" + Guid.NewGuid().ToString("N"));
    public int ExitRequests;
    readonly List<Keys> PressedKeys;

    public GameFixture()
    {
        // Saved games go to a folder of this run's own; data files are found from the output folder.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);

        Game = new global::ShipGame.ShipGame();
        KeyboardGamePad.Attach(Game);
        Game.InactiveSleepTime = TimeSpan.Zero;
        // An exit request is counted and refused, so the game lives on for the other tests.
        Game.Exiting += (sender, args) => { ExitRequests++; args.Cancel = true; };

        // The SDL key list that Keyboard.GetState reads.
        PressedKeys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Frames(1);
    }

    public void Frames(int Count)
    {
        for (int i = 0; i < Count; i++)
        {
            Game.RunOneFrame();
        }
    }

    /// <summary>
    /// Runs until the condition holds, failing after the given number of frames.
    /// </summary>
    public void Until(Func<bool> Condition, int MaxFrames = 600)
    {
        for (int i = 0; i < MaxFrames && !Condition(); i++)
        {
            Game.RunOneFrame();
        }
        Assert.True(Condition(), "condition not reached in " + MaxFrames + " frames");
    }

    public void Hold(Keys Key) { PressedKeys.Add(Key); }
    public void Release(Keys Key) { PressedKeys.Remove(Key); }

    /// <summary>
    /// A press long enough for the controller to pass it on, then a release.
    /// </summary>
    public void Tap(Keys Key)
    {
        Hold(Key);
        Frames(3);
        Release(Key);
        Frames(3);
    }

    /// <summary>
    /// Back to a fresh main menu through the game's own shutdown, with no key held.
    /// </summary>
    public void Reset()
    {
        PressedKeys.Clear();
        Frames(3);
        GlobalManagers.GameManager.PauseScreen = null;
        GlobalManagers.GameManager.OnGameOverScreenExitted();
        GlobalManagers.InputManager.bShutdownRequested = false;
        ExitRequests = 0;
        Frames(2);
    }

    /// <summary>
    /// An empty high score table, as on a first start: no save file, and the table loaded.
    /// </summary>
    public void FreshScores()
    {
        string SaveFile = Path.Combine(SaveFolder, "SavedGames", "Melmelin", "ScoreTable.sko");
        if (File.Exists(SaveFile))
        {
            File.Delete(SaveFile);
        }
        GlobalManagers.GameManager.Scores = new ScoreTable();
        Until(() => Field<bool>(GlobalManagers.GameManager.Scores, "bHasLoadedOnce"), 120);
    }

    /// <summary>
    /// Level 1 from the main menu: Start Game, then the first level.
    /// </summary>
    public PlayerShip StartLevel1()
    {
        Reset();
        Tap(Keys.A);
        Tap(Keys.A);
        Assert.Equal(GameState.GAME_STATE_Game, GlobalManagers.GameManager.State);
        return GlobalManagers.GameManager.PlayerShip;
    }

    /// <summary>
    /// Level 1 with its pods taken out, so no enemy turns up unasked.
    /// </summary>
    public PlayerShip StartQuietLevel1()
    {
        PlayerShip Ship = StartLevel1();
        GlobalManagers.GameManager.CurrentLevel.SpawnPods.Clear();
        return Ship;
    }

    /// <summary>
    /// Pauses and picks Exit, which saves the score and returns to the main menu.
    /// </summary>
    public void ExitFromPause()
    {
        Tap(Keys.Enter);
        Tap(Keys.Down);
        Tap(Keys.Down);
        Tap(Keys.A);
    }

    public static List<T> Objects<T>() where T : GameObject
    {
        List<GameObject> Found;
        GlobalManagers.ObjectManager.GetObjectsByClass(typeof(T), out Found);
        return Found.Cast<T>().Where(o => !o.bDestroy).ToList();
    }

    public static List<ParticleSystem> ParticleSystems()
    {
        return Field<List<ParticleSystem>>(GlobalManagers.ParticleManager, "ActiveSystems");
    }

    public static List<string> PlayingCues()
    {
        AudioEngine Engine = Field<AudioEngine>(GlobalManagers.SoundManager, "AudioEngine");
        return Field<List<Cue>>(Engine, "ActiveCues").Where(c => c.IsPlaying).Select(c => c.Name).ToList();
    }

    /// <summary>
    /// A field of the game's that it keeps to itself.
    /// </summary>
    public static T Field<T>(object Owner, string Name)
    {
        for (Type Type = Owner.GetType(); Type != null; Type = Type.BaseType)
        {
            FieldInfo Info = Type.GetField(Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (Info != null)
            {
                return (T)Info.GetValue(Owner);
            }
        }
        throw new MissingFieldException(Owner.GetType().Name, Name);
    }

    public void Dispose()
    {
        Game.Dispose();
        if (Directory.Exists(SaveFolder))
        {
            Directory.Delete(SaveFolder, true);
        }
    }
}
