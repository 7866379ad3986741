using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData.Managers
{
    /// <summary>
    /// Class stores and manages the game states
    /// </summary>
    public class GameManager
    {
        /// <summary>
        /// Only levels 1 to 4 are mapped to files in LoadNextLevel.
        /// </summary>
        public const int MAX_LEVELS = 10;
        public const string LEVEL_EXT = ".xml";
        /// <summary>
        /// Paths are relative to the working directory and joined with slashes, so "Level1"
        /// resolves to Content/Levels/Level1.xml.
        /// </summary>
        public const string LEVEL_PREFIX = "Content/Levels/";
        public const string STATS_PREFIX = "Content/GameStats/";

        /// <summary>
        /// The currently loaded level and game object objects
        /// </summary>
        public Level CurrentLevel = null;
        public PlayerShip PlayerShip = null;

        /// <summary>
        /// The current state of the game. 
        /// </summary>
        public GameState State = GameState.GAME_STATE_MainMenu;

        /// <summary>
        /// MainMenu and PauseScreen pointers since these are persistant between levels.
        /// The rest are shutdown on level change.
        /// </summary>
        public MainMenu MainMenu = null;
        public PauseScreen PauseScreen = null;
        public GameOverScreen GameOverScreen = null;
        public LevelCompleteScreen LevelCompleteScreen = null;
        public VictoryScreen VictoryScreen = null;

        /// <summary>
        /// Public access to the gamestats file
        /// </summary>
        public GameStats GameStats = null;

        /// <summary>
        /// Public access to the score table
        /// </summary>
        public ScoreTable Scores = null;

        /// <summary>
        /// Boolean to track if the game is paused
        /// </summary>
        public bool bIsPaused = false;

        /// <summary>
        /// Boolean to track if its game over. This differs from pause
        /// because it stops all game updates.
        /// </summary>
        public bool bIsGameOver = false;

        /// <summary>
        /// Boolean that will be flipped on killing the boss. It triggers
        /// an explosion and after a few seconds it will then show the victory
        /// screen.
        /// </summary>
        public bool bQueueVictory = false;
        /// <summary>
        /// Milliseconds accumulated since bQueueVictory was set; reset to zero when the victory
        /// delay fires.
        /// </summary>
        private int VictoryTimer = 0;

        /// <summary>
        /// Initialize the game manager to the default values.
        /// </summary>
        public void Initialize()
        {
            this.State = GameState.GAME_STATE_MainMenu;
            VictoryTimer = 0;

            // Load the stats file
            string AssetPath = STATS_PREFIX + "ZorgabaStats" + ".xml";
            // The stats file is loaded once here and shared by every level; enemies and shields
            // read their health from it in their own Initialize, so this must run before anything
            // is spawned.
            GameStats = (GameStats)XML_IO.LoadData(AssetPath, typeof(GameStats));

            // Default to the main menu
            this.State = GameState.GAME_STATE_MainMenu;
            MainMenu = new MainMenu();

            // Initialize the score table
            Scores = new ScoreTable();
        }

        public void LoadContent(ContentManager ContentManager)
        {
            
        }

        /// <summary>
        /// This is where we simply adding the spawn pod to the level
        /// object. By doing this, physics won't gets called on this, but
        /// it will get rendered.
        /// </summary>
        /// <param name="NewPod"></param>
        public void AddSpawnPod(SpawnPod NewPod)
        {
            // Pods added while no level is loaded are dropped without notice.
            if (CurrentLevel != null)
            {
                CurrentLevel.SpawnPods.Add(NewPod);
            }
        }

        /// <summary>
        /// Throws if no level is loaded, unlike AddSpawnPod, which checks for one.
        /// </summary>
        public void RemoveSpawnPod(SpawnPod Pod)
        {
            // This is a list object so this will remove it by reference
            CurrentLevel.SpawnPods.Remove(Pod);
        }

        /// <summary>
        /// Locates the closest spawn pod given a world coordinate
        /// </summary>
        /// <param name="TestPosition"></param>
        /// <returns></returns>
        public SpawnPod FindClosestSpawnPod(Vector3 TestPosition)
        {
            // Returns null between levels, so callers must handle a missing pod.
            if (CurrentLevel == null)
            {
                return null;
            }

            return CurrentLevel.FindClosestSpawnPod(TestPosition);
        }

        /// <summary>
        /// This loads level files from the Content/Levels directory.
        /// </summary>
        /// <param name="FileName"></param>
        public void LoadLevel(string FileName)
        {
            string AssetPath = LEVEL_PREFIX + FileName + LEVEL_EXT;
            // The cast assumes the XML deserializes to a Level; a missing or malformed file fails
            // here before any camera state is touched.
            CurrentLevel = (Level)XML_IO.LoadData(AssetPath, typeof(Level));

            // Don't forget to set the camera for this level
            GlobalManagers.CameraManager.ResetPositioning();
            // The camera track is taken from the freshly loaded level, so the reset must come
            // first or stale positioning carries over.
            GlobalManagers.CameraManager.CurrentTrack = CurrentLevel.Get_CamTrack;

            // Fixes a bug that over riding the camera track start position
            GlobalManagers.CameraManager.CurrentTrack.EndPosition.Z = -1000000f;

            // Called last so the level sees the camera track already in place.
            CurrentLevel.LevelLoaded();
        }

        /// <summary>
        /// This is very similar to LoadLevel(..) however, it will load a level and then setup the game for it.
        /// It assumes that what so ever the state was, it will be changing to Game state.
        /// </summary>
        /// <param name="LevelName"></param>
        public void StartLevel(string LevelName)
        {
            // LoadLevel runs before the player is spawned, so CurrentLevel exists when the ship is
            // added.
            LoadLevel(LevelName);

            // If the player ship is null, spawn a new one. If its already
            // in existance, just set its position.
            if (PlayerShip == null)
            {
                // A kept player ship was already re-added to the object manager by ShutdownLevel,
                // so only its position is reset here.
                this.PlayerShip = GlobalManagers.ObjectManager.Spawn(typeof(PlayerShip), PlayerShip.SPAWN_LOCATION) as PlayerShip;
            }
            else
            {
                this.PlayerShip.SetPosition(PlayerShip.SPAWN_LOCATION);
            }
            
            // Set the state to game
            this.State = GameState.GAME_STATE_Game;

            // Kill the menu if its up, we don't have a use for it anymore
            if (MainMenu != null)
            {
                GlobalManagers.UIManager.RemoveUIObject(MainMenu);
                // Clearing the reference matters because UpdateStickInput and OnButtonPressed
                // dereference MainMenu only while in the main menu state.
                MainMenu = null;
            }

            // Start the level music!
            GlobalManagers.SoundManager.StartLevelMusic(SoundID.SOUND_Track2_Level);
        }

        /// <summary>
        /// Update has to be called up the chain, in any which state
        /// it may be in. Case statement checks for the current state
        /// and calls updates on the applicable objects.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // Check for victory 
            if (bQueueVictory)
            {
                // Elapsed milliseconds add up until the delay passes; after 3000 ms LevelComplete
                // runs once and the flag is cleared so it does not repeat.
                VictoryTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (VictoryTimer > 3000)
                {
                    bQueueVictory = false;
                    VictoryTimer = 0;

                    LevelComplete();
                }
            }

            // Can't be paused cause then we could all get ready for a ride.
            Scores.Update(gameTime);

            // Only the Game state advances the level, so pausing, game over and the result screens
            // freeze all level objects while UI keeps running.
            switch (State)
            {
                case GameState.GAME_STATE_Game:
                    // Update the current level if we are in the
                    // "game" state
                    CurrentLevel.Update(gameTime);
                    break;

            }
        }

        /// <summary>
        /// Just returns the pause state
        /// </summary>
        /// <returns></returns>
        public bool IsPaused()
        {
            return bIsPaused;
        }

        public bool IsGameOver()
        {
            return bIsGameOver;
        }

        /// <summary>
        /// This is not like, a boolean setter. This will check the
        /// pause state and react accordingly.
        /// </summary>
        public void TogglePause()
        {
            // Flip the toggle first
            bIsPaused = !bIsPaused;

            // The flag is flipped before testing, so each call swaps between Paused and Game
            // states.
            if (bIsPaused)
            {
                // Create a new pause screen if we don't already have one
                if (PauseScreen == null)
                {
                    PauseScreen = new PauseScreen();
                }
                GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_PauseIn);
                this.State = GameState.GAME_STATE_Paused;
            }
            else
            {
                // The screen reference is dropped on unpause and a fresh one is made next pause.
                this.PauseScreen = null;
                GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_PauseOut);
                this.State = GameState.GAME_STATE_Game;
            }
        }

        /// <summary>
        /// This randomly spawns a powerup at the given location.
        /// The chance is slim, but just enough to give the player a powerup
        /// if they see one.
        /// </summary>
        /// <param name="SpawnLocation"></param>
        public void SpawnPowerup(Vector3 SpawnLocation)
        {
            // Next(100) gives 0 to 99, so a value below 7 means a 7% drop chance per call.
            int RandomChance = GlobalManagers.RandClass.Next(100);
            if (RandomChance < 7)
            {
                Powerup NewPowerup = GlobalManagers.ObjectManager.Spawn(typeof(Powerup), SpawnLocation) as Powerup;

                // Just a quick physics update so it doesnt render on top of another powerup
                List<GameObject> Result;
                // Counts powerups already overlapping the spawn point, including the new one, so
                // stacked drops are spread along Y.
                GlobalManagers.ObjectManager.GetObjectsInRadius(typeof(Powerup), SpawnLocation, NewPowerup.CollisionSphere.Radius, out Result);

                // Each overlapping powerup shifts the new one down by one unit; with two already
                // there plus itself, Result.Count is 3 and it moves down 3.
                NewPowerup.Position.Y -= 1.0f * Result.Count;

                // Give the powerup its bonuses
                int Type = GlobalManagers.RandClass.Next(100);
                // Type ranges out of 0 to 99: below 10 life (10%), 10 to 24 shield (15%), 25 to 39
                // bomb (15%), 40 to 69 health (30%), 70 to 99 weapon upgrade (30%).
                if (Type < 10)
                {
                    NewPowerup.Type = PowerupType.POWERUP_Life;
                    NewPowerup.BaseTextureID = TextureType.TEXTURE_PowerupLife;
                }
                else if (Type < 25)
                {
                    NewPowerup.Type = PowerupType.POWERUP_Shield;
                    NewPowerup.BaseTextureID = TextureType.TEXTURE_PowerupShield;
                }
                else if (Type < 40)
                {
                    NewPowerup.Type = PowerupType.POWERUP_Bomb;
                    NewPowerup.BaseTextureID = TextureType.TEXTURE_PowerupBomb;
                }
                else if (Type < 70)
                {
                    NewPowerup.Type = PowerupType.POWERUP_Health;
                    NewPowerup.BaseTextureID = TextureType.TEXTURE_PowerupHealth;
                }
                else if (Type < 100)
                {
                    NewPowerup.Type = PowerupType.POWERUP_WeaponUpgrade;
                    NewPowerup.BaseTextureID = TextureType.TEXTURE_PowerupWeapon;
                }

                // Reload after the type is set so the chosen texture is the one used.
                NewPowerup.ReloadContent();
            }
        }

        /// <summary>
        /// Simply clears the current level for a new level to be loaded
        /// </summary>
        public void ShutdownLevel(bool KeepPlayer)
        {
            // The level reference is cleared before the managers shut down, so later calls that
            // touch CurrentLevel fail until a new level is loaded.
            CurrentLevel = null;
            bIsPaused = false;
            bIsGameOver = false;
            bQueueVictory = false;

            GlobalManagers.ObjectManager.Shutdown();
            GlobalManagers.UIManager.Shutdown();
            GlobalManagers.ParticleManager.Shutdown();
            // Sound manager is the only one checked for null here.
            if (GlobalManagers.SoundManager != null)
            {
                GlobalManagers.SoundManager.Shutdown();
            }

            if (KeepPlayer)
            {
                // The ship survives the object manager shutdown only because it is re-added
                // straight after; it must stay non-null when KeepPlayer is true.
                PlayerShip.ResetPlayerForNewLevel();
                GlobalManagers.ObjectManager.AddObject(PlayerShip);
            }
            else
            {
                this.PlayerShip = null;
            }
        }

        /// <summary>
        /// Show the level completed screen
        /// </summary>
        public void LevelComplete()
        {
            GlobalManagers.SoundManager.StopLevelMusic();

            // A NextLevel of -1 marks the last level and leads to the victory screen instead of
            // the level complete screen.
            if (CurrentLevel.NextLevel == -1)
            {
                // No next level, this would be the victory screen
                VictoryScreen = new VictoryScreen();
                State = GameState.GAME_STATE_Victory;
            }
            else
            {
                LevelCompleteScreen = new LevelCompleteScreen();
                State = GameState.GAME_STATE_LevelComplete;
            }
        }

        /// <summary>
        /// Trigger the next level to be loaded
        /// </summary>
        public void LoadNextLevel()
        {
            // The next level number is read before ShutdownLevel clears CurrentLevel.
            int Level = CurrentLevel.NextLevel;
            ShutdownLevel(true);
            PlayerShip.LevelAchieved = Level;

            // Numbers with no case, including 5 and above, leave the level shut down with nothing
            // started.
            switch (Level)
            {
                case 1:
                    StartLevel("Level1");
                    break;

                case 2:
                    StartLevel("Level2");
                    break;

                case 3:
                    StartLevel("Level3");
                    break;
                case 4:
                    StartLevel("Level4");
                    break;
            }
        }

        /// <summary>
        /// Call this when the ship has no life left.
        /// </summary>
        public void OnGameOver()
        {
            // The ship is removed from the world but the reference is kept until the game over
            // screen is exited.
            GlobalManagers.ObjectManager.RemoveObject(PlayerShip);
            GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_GameOver);

            // Show the game over screen
            this.GameOverScreen = new GameOverScreen();
            State = GameState.GAME_STATE_GameOver;

            // Set after the state change so the game over flag and state agree before the next
            // update.
            bIsGameOver = true;
        }

        public void UpdateStickInput()
        {
            GamePadState CurrentGamePadState = GlobalManagers.InputManager.GamePadState;
            // Three separate ifs: a zero Y calls StickStill, and a tilt moves the highlight every
            // call while held.
            switch (State)
            {
                case GameState.GAME_STATE_MainMenu:
                    if (CurrentGamePadState.ThumbSticks.Left.Y == 0)
                    {
                        // Not leaning along Y
                        MainMenu.StickStill();
                    }
                    if (CurrentGamePadState.ThumbSticks.Left.Y > 0)
                    {
                        // Leaning up
                        MainMenu.MoveHighlight(true);
                    }
                    if (CurrentGamePadState.ThumbSticks.Left.Y < 0)
                    {
                        // Leaning down
                        MainMenu.MoveHighlight(false);
                    }
                    break;

                case GameState.GAME_STATE_Paused:
                    if (CurrentGamePadState.ThumbSticks.Left.Y == 0)
                    {
                        // Not leaning along Y
                        PauseScreen.StickStill();
                    }
                    if (CurrentGamePadState.ThumbSticks.Left.Y > 0)
                    {
                        // Leaning up
                        PauseScreen.MoveHighlight(true);
                    }
                    if (CurrentGamePadState.ThumbSticks.Left.Y < 0)
                    {
                        // Leaning down
                        PauseScreen.MoveHighlight(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called when a button is pressed on the gamepad
        /// </summary>
        /// <param name="Key"></param>
        public void OnButtonPressed(Buttons Key)
        {
            // The Game state has no case, so buttons during play are not routed through here.
            switch (State)
            {
                case GameState.GAME_STATE_GameOver:
                    GameOverScreen.ButtonPressed(Key);
                    break;

                case GameState.GAME_STATE_MainMenu:
                    MainMenu.ButtonPressed(Key);
                    break;

                case GameState.GAME_STATE_LevelComplete:
                    LevelCompleteScreen.ButtonPressed(Key);
                    break;

                case GameState.GAME_STATE_Victory:
                    VictoryScreen.ButtonPressed(Key);
                    break;

                case GameState.GAME_STATE_Paused:
                    PauseScreen.OnButtonPressed(Key);
                    break;
            }
        }

        /// <summary>
        /// Called when the player has exitted from the game over screen
        /// </summary>
        public void OnGameOverScreenExitted()
        {
            // The player ship is discarded, so the next StartLevel spawns a fresh one.
            ShutdownLevel(false);
            this.MainMenu = new MainMenu();
            this.State = GameState.GAME_STATE_MainMenu;
            this.GameOverScreen = null;
        }

        /// <summary>
        /// After viewing the victory screen, this is what is called
        /// </summary>
        public void OnVictoryScreenExitted()
        {
            ShutdownLevel(false);
            this.VictoryScreen = null;
            this.MainMenu = new MainMenu();
            this.State = GameState.GAME_STATE_MainMenu;
        }

        /// <summary>
        /// This doesn't ask for confirmation because it's triggered using a confirmation
        /// </summary>
        public void OnExitGameFromPause()
        {
            // Scores are saved before the shutdown clears the level and player.
            Scores.SaveScores();
            ShutdownLevel(false);
            this.PauseScreen = null;
            this.MainMenu = new MainMenu();
            this.State = GameState.GAME_STATE_MainMenu;

        }
    }
}
