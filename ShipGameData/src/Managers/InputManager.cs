using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;


namespace ShipGameData.Managers
{
    /// <summary>
    /// Global class for managing user input
    /// </summary>
    public class InputManager
    {
        #region Members

        // For Keyboard input
        private KeyboardState KeyState;
        public MouseState MouseState;

        // Maintain state for one frame
        private KeyboardState PrevKeyState;
        public MouseState PrevMouseState;

        // For Gamepad input
        public GamePadState GamePadState;

        // Maintain state for one frame
        public GamePadState PrevGamePadState;

        // If the game should start process of shutting down the game from a non-game state
        public bool bShutdownRequested;

        // Player index based on first GamePad activity
        private PlayerIndex CurPlayerIndex;

        // Player Display String based on first GamePad activity
        public string CurPlayerTag;

        #endregion

        /// <summary>
        /// Tick() function for the Input class, updates the KeyboardState and GamePadState members, which
        /// are used in the GameManager class to determine what action should be taken (if any).
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Check to see if we need to toggle input mode and halt the vibration on gamepad
            CheckForGamePad();

            // The gamepad index can only change in CheckForGamePad, which runs first so this frame
            // reads the pad chosen this frame.
            GamePadState = GamePad.GetState(CurPlayerIndex);
            KeyState = Keyboard.GetState();
            MouseState = Mouse.GetState();

            // Buffer the input based on the current state type - game, menu, paused etc.
            switch( GlobalManagers.GameManager.State )
            {
                // Start is edge-detected against the previous frame so holding it toggles pause
                // once, not every frame.
                case GameState.GAME_STATE_Game:
                {
                    // Toggle the pause in game
                    if( GamePadState.IsButtonDown( Buttons.Start ) && PrevGamePadState.IsButtonUp( Buttons.Start ) )
                    {
                        GlobalManagers.GameManager.TogglePause();
                    }

                    // Update in-game input
                    UpdateGameInput(gameTime);

                } break;

                // All non-game states share the menu path; any other state reads no buttons but
                // still updates the previous-frame copies below.
                case GameState.GAME_STATE_MainMenu:
                case GameState.GAME_STATE_Paused:
                case GameState.GAME_STATE_GameOver:
                case GameState.GAME_STATE_LevelComplete:
                case GameState.GAME_STATE_Victory:
                {
                    // Update menu input from the controller
                    UpdateMenuInput(gameTime);
                } break;
            }

            // Copying the states must come after all edge checks; moving it earlier would make
            // every "pressed this frame" test false.
            PrevGamePadState = GamePadState;
            PrevKeyState = KeyState;
            PrevMouseState = MouseState;
        }

        /// <summary>
        /// Called by the GameManager class to determine if the ESC key has been pressed, thus flagging
        /// that the game should exit.
        /// </summary>
        /// <returns>True if the game should exit</returns>
        public bool ShouldExitGame()
        {
            // Update KeyState as we can be called out of order
            KeyState = Keyboard.GetState();

            // Escape is read from the keyboard only, so it exits from any state, including during
            // play.
            if( KeyState.IsKeyDown( Keys.Escape ) )
            {
                return true;
            }
            // Set elsewhere to exit from a menu without a key press; never cleared here, so once
            // set every later call returns true.
            if( bShutdownRequested )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Update function for handling game-state-buffered input
        /// </summary>
        private void UpdateGameInput(GameTime gameTime)
        {
            #region Game Input

            // Update the in-game input...
            PlayerShip CurPlayerShip = GlobalManagers.GameManager.PlayerShip;
            {
                // Update player ship movement
                CurPlayerShip.SetVelocity(GamePadState.ThumbSticks.Left);

                // Handle targeting stick
                if( GamePadState.ThumbSticks.Right != Vector2.Zero )
                {
                    // With the right trigger held the right stick moves the reticule; otherwise it
                    // aims and fires only with a WeaponRobotron.
                    if( CurPlayerShip.Reticule.bTargetting )
                    {
                        CurPlayerShip.Reticule.UpdatePosition( GamePadState.ThumbSticks.Right );
                    }
                    else
                    {
                        // WeaponRobotron fires from the right stick alone, so the A button below
                        // skips it to avoid firing it twice.
                        if( GlobalManagers.GameManager.PlayerShip.GetActiveWeapon() is ShipGameData.Weapons.WeaponRobotron )
                        {
                            CurPlayerShip.Shoot(gameTime);
                        }
                    }
                }

                // Enable reticule targetting with Right Trigger
                if( GamePadState.Triggers.Right > 0 )
                {
                    // Called every frame, so targetting stays on only while the trigger is held at
                    // any depth above zero.
                    CurPlayerShip.EnableTargetting(true);
                }
                else
                {
                    CurPlayerShip.EnableTargetting(false);
                }

                // Shoot with A button
                if( GamePadState.IsButtonDown( Buttons.A ) )
                {
                    // A is level-triggered: holding it calls Shoot every frame and the weapon's
                    // own rate of fire limits the shots.
                    if( !( GlobalManagers.GameManager.PlayerShip.GetActiveWeapon() is ShipGameData.Weapons.WeaponRobotron ) )
                    {
                        CurPlayerShip.Shoot(gameTime);
                    }
                }

                // Cycle Weapon (Backwards in array)
                if( GamePadState.IsButtonDown( Buttons.LeftShoulder ) && PrevGamePadState.IsButtonUp( Buttons.LeftShoulder ) )
                {
                    // Shoulder, X and B actions are edge-triggered so a held button cycles or
                    // fires once per press.
                    CurPlayerShip.CycleWeapon(false);
                }

                // Cycle Weapon (Forwards in array)
                if (GamePadState.IsButtonDown(Buttons.RightShoulder) && PrevGamePadState.IsButtonUp(Buttons.RightShoulder))
                {
                    CurPlayerShip.CycleWeapon(true);
                }

                // Toggle Power Weapon Mode - X button
                if (GamePadState.IsButtonDown(Buttons.X) && PrevGamePadState.IsButtonUp(Buttons.X))
                {
                    CurPlayerShip.TogglePowerWeaponMode();
                }

                // Bomb - B button
                if (GamePadState.IsButtonDown(Buttons.B) && PrevGamePadState.IsButtonUp(Buttons.B))
                {
                    CurPlayerShip.DetonateBomb();
                }
            }
            #endregion
        }

        /// <summary>
        /// Update function for handling menu-state buttons
        /// </summary>
        private void UpdateMenuInput(GameTime gameTime)
        {
            #region Game State

            // Send the start button
            if( GamePadState.IsButtonDown( Buttons.Start ) && PrevGamePadState.IsButtonUp( Buttons.Start ) )
            {
                // Menus only get newly pressed buttons, so a button still held from play does not
                // trigger a menu action.
                GlobalManagers.GameManager.OnButtonPressed( Buttons.Start );
            }

            // Send the A (Fire) button
            if (GamePadState.IsButtonDown(Buttons.A) && PrevGamePadState.IsButtonUp(Buttons.A))
            {
                GlobalManagers.GameManager.OnButtonPressed(Buttons.A);
            }

            // Send the B (Bomb/Cycle weapon) button
            if (GamePadState.IsButtonDown(Buttons.B) && PrevGamePadState.IsButtonUp(Buttons.B))
            {
                GlobalManagers.GameManager.OnButtonPressed(Buttons.B);
            }

            // Update the MainMenu selection, as needed
            GlobalManagers.GameManager.UpdateStickInput();
            #endregion
        }

        /// <summary>
        /// Function to figure out which gamepad the user is using (to disable other players gamepad vibration and to ensure multiple
        /// players aren't playing on one controller.
        /// </summary>
        private void CheckForGamePad()
        {
            // If gamer guide is visible and game is in-game then pause the game
            if( Guide.IsVisible && GlobalManagers.GameManager.State == GameState.GAME_STATE_Game )
            {
                // While the guide stays open the state becomes non-game after this toggle, so it
                // is not toggled again next frame.
                GlobalManagers.GameManager.TogglePause();
            }

            // If we are in a game, then we shouldn't switch input modes so bail
            if (GlobalManagers.GameManager.State != GameState.GAME_STATE_MainMenu)
            {
                // Only the main menu may change the active pad, so a second controller cannot take
                // over mid-game.
                return;
            }

            // Look for any change from any gamepads activity, if found then switch correctly
            for( int i = 0; i < 4; i++ )
            {
                // Get the current gamepad state
                GamePadState CurGamePadState = GamePad.GetState((PlayerIndex)i);

                // Find ANY activity on this gamepad (buttons and sticks)
                if( CurGamePadState.IsButtonDown( Buttons.A ) || CurGamePadState.IsButtonDown( Buttons.B ) || CurGamePadState.IsButtonDown( Buttons.X ) ||
                    CurGamePadState.IsButtonDown( Buttons.RightShoulder) || CurGamePadState.IsButtonDown( Buttons.LeftShoulder) || CurGamePadState.IsButtonDown( Buttons.RightTrigger ) ||
                    CurGamePadState.IsButtonDown(Buttons.Start))
                {
                    // First gamepad with a button pressed wins
                    CurPlayerIndex = (PlayerIndex)i;
                    // Lower indices win when several pads are active in the same frame.
                    break;
                }
                // Any stick deflection counts as activity, even tiny drift, with no dead-zone
                // threshold here.
                if((CurGamePadState.ThumbSticks.Right.Length() > 0.0f) || (CurGamePadState.ThumbSticks.Left.Length() > 0.0f))
                {
                    // First gamepad with a thumbstick moved wins
                    CurPlayerIndex = (PlayerIndex)i;
                    break;
                }
            }

            // Now find out what Player associated tag the Player is using for display purposes...
            SignedInGamer CurSignedInGamer = Gamer.SignedInGamers[CurPlayerIndex];

            // If we are proved with a valid signed in gamer then save their tag 
            if( CurSignedInGamer != null )
            {
                // The tag is refreshed every menu frame, so signing in or out on the active pad
                // shows at once.
                CurPlayerTag = CurSignedInGamer.Gamertag;
                return;
            }

            // Otherwise just mark them as guests
            CurPlayerTag = "Guest";
        }
    }
}
