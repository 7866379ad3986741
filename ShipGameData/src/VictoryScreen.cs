/*
 * An end-of-game screen with a full-screen backdrop, a victory title, a score line and one Exit
 * option with a selector. The constructor registers all five objects with the UI manager and does
 * the end-of-game work: it marks the game over, plays the victory sound and saves the scores.
 * Update fades the backdrop and the exit option in over 2000 ms and then sits idle. Pressing A
 * removes the screen and tells the game manager. The backdrop's alpha is left at the default
 * opaque white until the first Update overwrites it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    public class VictoryScreen : UIObject
    {
        /// <summary>
        /// Update handles only FadingIn and Idle, and the constructor starts the screen in
        /// FadingIn.
        /// </summary>
        enum PauseState
        {
            UnPaused,
            Idle,
            FadingIn,
            FadingOut,
        }

        private const int PAUSE_ALPHA = 255;
        private const int PAUSE_OPTIONS_ALPHA = 255;
        /// <summary>
        /// At 2000 ms the fade-in is more than three times longer than the pause screen's.
        /// </summary>
        private const int PAUSE_FADE_IN = 2000;
        private const int PAUSE_FADE_OUT = 500;

        private Vector2 PAUSE_OPTION_SIZE = new Vector2(200, 75);
        private Vector2 EXIT_POS = new Vector2(0.4f, 0.8f);
        private Vector2 TITLE_POS = new Vector2(0.1f, 0.05f);
        private Vector2 SCORE_POS = new Vector2(0.35f, 0.65f);

        private UIObject Exit;
        private UIObject Selector;

        private UIObject VictoryText;
        private UIObject ScoreText;
        

        private PauseState State;
        private int ElapsedTime;

        public VictoryScreen()
        {
            SetPositionByPercent(Vector2.Zero);
            SetSizeByPercent(1.0f, 1.0f);
            TextureID = TextureType.TEXTURE_MM_Background;
            GlobalManagers.UIManager.AddUIObject(this);

            Selector = new UIObject();
            Selector.TextureID = TextureType.TEXTURE_OptionSelector;
            Selector.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y);
            // Only the selector and the exit option start transparent; the title and the score
            // line are opaque from the first frame and are never faded.
            Selector.RenderColor.A = 0;
            GlobalManagers.UIManager.AddUIObject(Selector);

            Exit = new UIObject();
            Exit.SetPositionByPercent(EXIT_POS);
            Exit.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y);
            Exit.TextureID = TextureType.TEXTURE_TEXT_Exit;
            Exit.RenderColor.A = 0;
            GlobalManagers.UIManager.AddUIObject(Exit);

            VictoryText = new UIObject();
            VictoryText.SetPositionByPercent(TITLE_POS);
            VictoryText.SetSizeByPixels(1000, 500);
            VictoryText.TextureID = TextureType.TEXTURE_TEXT_Victory;
            GlobalManagers.UIManager.AddUIObject(VictoryText);

            ScoreText = new UIObject();
            ScoreText.SetPositionByPercent(SCORE_POS);
            // The score is read once here, so later score changes are not shown.
            ScoreText.Text = "SCORE: " + GlobalManagers.GameManager.PlayerShip.Score.ToString();
            // XNA clamps each Vector3 component of a Color to 0 to 1, so 1000 gives full red, and
            // the colour is opaque red.
            ScoreText.RenderColor = new Color(new Vector3(1000, 0, 0));
            ScoreText.TextScale = new Vector2(1, 1);
            GlobalManagers.UIManager.AddUIObject(ScoreText);

            // With its own position left at zero, the selector sits on the exit option's top-left
            // corner.
            Selector.Parent = Exit;

            State = PauseState.FadingIn;

            // Building this screen is what ends the game: the game-over flag, the sound and the
            // score save all happen here and not in Init.
            GlobalManagers.GameManager.bIsGameOver = true;
            GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_Victory);

            GlobalManagers.GameManager.Scores.SaveScores();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            GlobalManagers.UIManager.RemoveUIObject(Exit);
            GlobalManagers.UIManager.RemoveUIObject(Selector);
            GlobalManagers.UIManager.RemoveUIObject(ScoreText);
            GlobalManagers.UIManager.RemoveUIObject(VictoryText);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            switch (State)
            {
                case PauseState.Idle:
                    {

                    }
                    break;
                case PauseState.FadingIn:
                    {
                        ElapsedTime += gameTime.ElapsedGameTime.Milliseconds;
                        // Example: after 1000 ms the alpha is 255 * 1000 / 2000 = 127, and at 2000
                        // ms it reaches 255 and the state turns Idle.
                        int NewAlpha = (int)((PAUSE_ALPHA * (float)ElapsedTime) / (float)PAUSE_FADE_IN);
                        // The last step writes full alpha to the backdrop and the exit option
                        // before going idle.
                        if (NewAlpha >= PAUSE_ALPHA)
                        {
                            State = PauseState.Idle;
                            RenderColor.A = PAUSE_ALPHA;
                            Selector.RenderColor.A = Exit.RenderColor.A = PAUSE_OPTIONS_ALPHA;
                            return;
                        }
                        RenderColor.A = (byte)NewAlpha;

                        NewAlpha = (int)((PAUSE_OPTIONS_ALPHA * (float)ElapsedTime) / (float)PAUSE_FADE_IN);
                        Selector.RenderColor.A = (byte)NewAlpha;
                        Exit.RenderColor.A = (byte)NewAlpha;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only A is handled, and it is accepted in any state, even during the fade-in. The screen
        /// removes itself before the game manager is notified.
        /// </summary>
        public void ButtonPressed(Buttons Key)
        {
            if (Key == Buttons.A)
            {
                GlobalManagers.UIManager.RemoveUIObject(this);  
                GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_ButtonPressed);
                GlobalManagers.GameManager.OnVictoryScreenExitted();
            }
        }
    }
}
