/*
 * A full-screen pause overlay with three options (Resume, Controls, Exit) and a selector sprite.
 * The constructor registers the overlay and its four child objects with the UI manager. OnRemove
 * unregisters the children. Update runs a small state machine that polls the game manager's pause
 * flag. On pause it fades the backdrop to partial alpha and the options to full alpha. On unpause
 * it fades them all out and then removes the overlay. Input arrives through MoveHighlight, which
 * is throttled by time, and through OnButtonPressed; both go to an open ControlScreen first.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    public class PauseScreen : UIObject
    {
        /// <summary>
        /// State is never set in the constructor, so it starts at UnPaused, the first member, and
        /// the fade-in begins on the first Update that sees the game paused.
        /// </summary>
        enum PauseState
        {
            UnPaused,
            Idle,
            FadingIn,
            FadingOut,
        }

        /// <summary>
        /// The backdrop fades only to 150 of 255 so the game stays visible behind it, while the
        /// options reach full opacity. Fade durations are in milliseconds.
        /// </summary>
        private const int PAUSE_ALPHA = 150;
        private const int PAUSE_OPTIONS_ALPHA = 255;
        private const int PAUSE_FADE_IN = 600;
        private const int PAUSE_FADE_OUT = 500;

        /// <summary>
        /// The option size is in pixels, while the three positions are fractions of the screen.
        /// </summary>
        private Vector2 PAUSE_OPTION_SIZE = new Vector2(200, 75);
        private Vector2 RESUME_POS = new Vector2(0.4f, 0.5f);
        private Vector2 CONTROL_POS = new Vector2(0.4f, 0.6f);
        private Vector2 EXIT_POS = new Vector2(0.4f, 0.7f);

        private UIObject Resume;
        private UIObject Control;         
        public ControlScreen ControlScreen = null; 
        private UIObject Exit;
        private UIObject Selector;

        private PauseState State;
        private int ElapsedTime;

        /// <summary>
        /// MoveHighlight steps through these values with ++ and --, so their order is the on-screen
        /// order. SELECTION_FIRST is an alias of Resume, and movement stops at Exit, not at
        /// SELECTION_MAX.
        /// </summary>
        enum MenuSelections
        {
            SELECTION_FIRST = 0,
            SELECTION_Resume = 0,
            SELECTION_Controls = 1,
            SELECTION_Exit = 2,

            SELECTION_MAX,
        }

        private MenuSelections HighlightedOption;
        /// <summary>
        /// Counts up only while Idle. MoveHighlight needs at least 450 ms here before it moves
        /// again.
        /// </summary>
        private int ElapsedTimeSinceLastMove;

        public PauseScreen()
        {
            SetPositionByPercent(Vector2.Zero);
            SetSizeByPercent(1.0f, 1.0f);
            TextureID = TextureType.TEXTURE_PauseScreen;
            // The overlay and every child start fully transparent, and only the FadingIn state
            // raises their alpha.
            RenderColor.A = 0;
            GlobalManagers.UIManager.AddUIObject(this);

            Selector = new UIObject();
            Selector.TextureID = TextureType.TEXTURE_OptionSelector;
            Selector.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y);
            Selector.RenderColor.A = 0;
            GlobalManagers.UIManager.AddUIObject(Selector);

            Resume = new UIObject();
            Resume.SetPositionByPercent(RESUME_POS);
            Resume.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y);
            Resume.TextureID = TextureType.TEXTURE_TEXT_Resume;
            Resume.RenderColor.A = 0;
            GlobalManagers.UIManager.AddUIObject(Resume); 

            Control = new UIObject();
            Control.SetPositionByPercent(CONTROL_POS);
            Control.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y); 
            Control.TextureID = TextureType.TEXTURE_TEXT_Controls;
            Control.RenderColor.A = 0;
            GlobalManagers.UIManager.AddUIObject(Control);  

            Exit = new UIObject();
            Exit.SetPositionByPercent(EXIT_POS);
            Exit.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y);
            Exit.TextureID = TextureType.TEXTURE_TEXT_Exit;
            Exit.RenderColor.A = 0;
            GlobalManagers.UIManager.AddUIObject(Exit);

            HighlightedOption = MenuSelections.SELECTION_FIRST;
            // The selector's own position stays at zero, so it is drawn at its parent's top-left
            // corner.
            Selector.Parent = Resume;
        }
        
        /// <summary>
        /// Removes only the four child objects; the overlay itself goes through
        /// RemoveUIObject(this) in Update or HighlightSelected.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            GlobalManagers.UIManager.RemoveUIObject(Resume);
            GlobalManagers.UIManager.RemoveUIObject(Exit);
            GlobalManagers.UIManager.RemoveUIObject(Control);  
            GlobalManagers.UIManager.RemoveUIObject(Selector);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            switch(State)
            {
                case PauseState.UnPaused:
                    {
                        // ElapsedTime is reset so the fade-in starts from zero alpha.
                        if(GlobalManagers.GameManager.IsPaused())
                        {
                            ElapsedTime = 0;
                            State = PauseState.FadingIn;
                        }
                    }
                    break;
                case PauseState.Idle:
                    {
                        // Once unpausing is seen the state becomes FadingOut, but the rest of this
                        // case still runs for this frame.
                        if (!GlobalManagers.GameManager.IsPaused())
                        {
                            ElapsedTime = 0;
                            State = PauseState.FadingOut;
                        }
                        // Milliseconds is the millisecond part of the TimeSpan (0 to 999), which
                        // equals the whole frame time only for frames under a second.
                        ElapsedTimeSinceLastMove += gameTime.ElapsedGameTime.Milliseconds;


                        // The selector is re-parented every idle frame to follow the highlighted
                        // option. Position zero relative to the parent puts it exactly on that
                        // option's top-left corner.
                        switch(HighlightedOption)
                        {
                            case MenuSelections.SELECTION_Resume:
                                {
                                    Selector.Parent = Resume;
                                    Selector.SetPositionByPercent(Vector2.Zero);
                                }
                                break;
                            case MenuSelections.SELECTION_Controls:
                                {
                                    Selector.Parent = Control; 
                                    Selector.SetPositionByPercent(Vector2.Zero);
                                }
                                break;
                            case MenuSelections.SELECTION_Exit:
                                {
                                    Selector.Parent = Exit;
                                    Selector.SetPositionByPercent(Vector2.Zero);
                                }
                                break;
                        }
                    }
                    break;
                case PauseState.FadingIn:
                    {
                        ElapsedTime += gameTime.ElapsedGameTime.Milliseconds;
                        // Example: after 300 ms the alpha is 150 * 300 / 600 = 75, and at 600 ms
                        // it reaches 150 and the state turns Idle. That last frame returns before
                        // writing, so the alphas set on the previous frame stay.
                        int NewAlpha = (int)((PAUSE_ALPHA * (float)ElapsedTime) / (float)PAUSE_FADE_IN);
                        if(NewAlpha >= PAUSE_ALPHA)
                        {
                            State = PauseState.Idle;
                            return;
                        }
                        RenderColor.A = (byte)NewAlpha;

                        // The options follow the same 600 ms timeline toward 255, so at 300 ms
                        // they are at 127 while the backdrop is at 75.
                        NewAlpha = (int)((PAUSE_OPTIONS_ALPHA * (float)ElapsedTime) / (float)PAUSE_FADE_IN);
                        Resume.RenderColor.A = (byte)NewAlpha;
                        Selector.RenderColor.A = (byte)NewAlpha;  
                        Exit.RenderColor.A = (byte)NewAlpha; 
                        Control.RenderColor.A = (byte)NewAlpha;
                    }
                    break;
                case PauseState.FadingOut:
                    {
                        ElapsedTime += gameTime.ElapsedGameTime.Milliseconds;
                        // The fade-out runs linearly from 150 down to 0 over 500 ms; at 250 ms the
                        // backdrop is at 75 and the options, on the line below, are at 127.
                        int NewAlpha = (int)(PAUSE_ALPHA - (PAUSE_ALPHA * (float)ElapsedTime) / (float)PAUSE_FADE_OUT);
                        if(NewAlpha <= 0)
                        {
                            // State goes back to UnPaused before removal, and the return skips the
                            // alpha writes for this frame.
                            State = PauseState.UnPaused;
                            GlobalManagers.UIManager.RemoveUIObject(this);
                            return;
                        }
                        RenderColor.A = (byte)NewAlpha;

                        NewAlpha = (int)(PAUSE_OPTIONS_ALPHA - (PAUSE_OPTIONS_ALPHA * (float)ElapsedTime) / (float)PAUSE_FADE_OUT);
                        Resume.RenderColor.A = (byte)NewAlpha;
                        Selector.RenderColor.A = (byte)NewAlpha;
                        Exit.RenderColor.A = (byte)NewAlpha;
                        Control.RenderColor.A = (byte)NewAlpha;

                    }
                    break;
            }
        }

        /// <summary>
        /// Input is ignored while a ControlScreen is open or less than 450 ms after the last
        /// accepted move. The timer is reset before the bounds check, so pressing down on Exit or
        /// up on Resume still uses up the cooldown, but plays no sound. The highlight stops at the
        /// ends and does not wrap.
        /// </summary>
        public void MoveHighlight(bool bUp)
        {
            if (ControlScreen != null)
            {
                return;
            }
            if (ElapsedTimeSinceLastMove < 450)
            {
                return;
            } 

            ElapsedTimeSinceLastMove = 0;

            if (bUp)
            {
                if (HighlightedOption > MenuSelections.SELECTION_FIRST)
                {
                    HighlightedOption--;
                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_HighlightMoved);
                }
            }
            else
            {
                if (HighlightedOption < MenuSelections.SELECTION_Exit)
                {
                    HighlightedOption++;
                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_HighlightMoved);  
                }
            }
        }

        /// <summary>
        /// While a control screen is open, every button goes to it. Otherwise A activates the
        /// highlighted option, and B or Start toggles pause, which Update notices as an unpause and
        /// answers by fading out.
        /// </summary>
        public void OnButtonPressed(Buttons Key)
        {
            if (ControlScreen != null)
            {
                ControlScreen.ButtonPressed(Key);
                return;
            }

            if (Key == Buttons.A)
            {
                HighlightSelected();
            }

            if (Key == Buttons.B || Key == Buttons.Start)
            {
                GlobalManagers.GameManager.TogglePause();
            }
        }

        /// <summary>
        /// Resume toggles pause and removes the overlay at once, skipping the fade-out, and returns
        /// before the click sound. Controls opens a ControlScreen and keeps it, so later input goes
        /// to it. Exit hands control to the game manager.
        /// </summary>
        private void HighlightSelected()
        {
            switch (HighlightedOption)
            {
                case MenuSelections.SELECTION_Resume:
                    {
                        GlobalManagers.GameManager.TogglePause();
                        GlobalManagers.UIManager.RemoveUIObject(this);
                    }
                    return;
                case MenuSelections.SELECTION_Controls:
                    {
                        ControlScreen = new ControlScreen();
                        ControlScreen.bIsFromPause = true;     
                    }
                    break;
                case MenuSelections.SELECTION_Exit:
                    {
                        GlobalManagers.GameManager.OnExitGameFromPause();
                    }
                    break;
            }

            GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_ButtonPressed);
        }

        public void StickStill()
        {
            // 999 is above the 450 ms threshold, so the next MoveHighlight call moves straight
            // away instead of waiting out the cooldown.
            ElapsedTimeSinceLastMove = 999;
        }
    }
}
