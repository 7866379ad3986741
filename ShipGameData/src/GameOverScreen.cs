/*
 * Full-screen game-over overlay. The constructor builds a darkened backdrop, an Exit option, a
 * selector on that option and a game-over title, registers all four with the UI manager at zero
 * alpha and saves the score table. Update fades them in over two seconds, after which the screen
 * idles. When ButtonPressed receives A, it removes the screen, and OnRemove takes the three child
 * objects out with it, before control returns to the game manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    /// <summary>
    /// Class handles the gameover screen. It tells the player they died.
    /// </summary>
    public class GameOverScreen : UIObject
    {
        private enum PauseState
        {
            UnPaused,
            Idle,
            FadingIn,
            FadingOut
        };

        private PauseState State;

        /// <summary>
        /// The backdrop fades only up to alpha 150, leaving it partly transparent, while the option
        /// and title images fade toward fully opaque 255.
        /// </summary>
        private const int PAUSE_ALPHA = 150;
        private const int PAUSE_OPTIONS_ALPHA = 255;

        /// <summary>
        /// Fade-in length in milliseconds, shared by the backdrop fade and the option fade.
        /// </summary>
        private const int PAUSE_FADE_IN = 2000;
        private const int PAUSE_FADE_OUT = 500;
        private int ElapsedTime;

        private UIObject Exit;

        private UIObject Selector;

        private UIObject GameOverText;

        /// <summary>
        /// The Exit option and the selector share this 200x75 pixel size; positions are fractions
        /// of the screen, so EXIT_POS puts Exit 40% across and 70% down.
        /// </summary>
        private Vector2 PAUSE_OPTION_SIZE = new Vector2(200, 75);

        private Vector2 EXIT_POS = new Vector2(0.4f, 0.7f);
        private Vector2 TITLE_POS = new Vector2(0.2f, 0.05f);

        public GameOverScreen()
        {
            this.SetPositionByPercent(Vector2.Zero);
            SetSizeByPercent(1.0f, 1.0f);

            this.TextureID = TextureType.TEXTURE_PauseScreen;
            this.RenderColor.A = 0;

            GlobalManagers.UIManager.AddUIObject(this);

            this.Selector = new UIObject();
            this.Selector.TextureID = TextureType.TEXTURE_OptionSelector;
            Selector.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y);
            Selector.RenderColor.A = 0;

            GlobalManagers.UIManager.AddUIObject(Selector);

            this.Exit = new UIObject();
            Exit.SetPositionByPercent(EXIT_POS);
            Exit.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y);
            Exit.TextureID = TextureType.TEXTURE_TEXT_Exit;
            Exit.RenderColor.A = 0;

            GlobalManagers.UIManager.AddUIObject(Exit);

            this.GameOverText = new UIObject();
            GameOverText.SetPositionByPercent(TITLE_POS);
            GameOverText.SetSizeByPixels(1000, 500);
            GameOverText.TextureID = TextureType.TEXTURE_TEXT_GameOver;
            GameOverText.RenderColor.A = 0;

            GlobalManagers.UIManager.AddUIObject(GameOverText);

            // The selector is given no position of its own; it is parented to Exit instead.
            Selector.Parent = Exit;

            this.State = PauseState.FadingIn;

            // Save the score!
            GlobalManagers.GameManager.Scores.SaveScores();
        }

        public override void OnRemove()
        {
            // The constructor registered the children separately, so removing the backdrop must
            // also remove each of them from the UI manager.
            base.OnRemove();

            GlobalManagers.UIManager.RemoveUIObject(Exit);
            GlobalManagers.UIManager.RemoveUIObject(Selector);
            GlobalManagers.UIManager.RemoveUIObject(GameOverText);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            switch (State)
            {
                case PauseState.Idle:
                    break;

                case PauseState.FadingIn:
                    ElapsedTime += gameTime.ElapsedGameTime.Milliseconds;
                    // Alpha grows linearly with elapsed time: at 1000 ms the backdrop is at 75 and
                    // the options at 127. When the backdrop would reach 150, the state flips to
                    // Idle without writing that frame's values, so the alphas from the previous
                    // frame remain.
                    int Alpha = (int)(PAUSE_ALPHA * ((float)ElapsedTime / PAUSE_FADE_IN));

                    if (Alpha >= PAUSE_ALPHA)
                    {
                        State = PauseState.Idle;
                    }
                    else
                    {
                        RenderColor.A = (byte)Alpha;
                        Alpha = (int)(PAUSE_OPTIONS_ALPHA * ((float)ElapsedTime / PAUSE_FADE_IN));
                        Selector.RenderColor.A = (byte)Alpha;
                        Exit.RenderColor.A = (byte)Alpha;
                        GameOverText.RenderColor.A = (byte)Alpha;
                    }
                    break;
            }
        }

        public void ButtonPressed(Buttons Key)
        {
            // Only A is handled; the screen removes itself before the game manager shuts down the
            // level and builds a new main menu.
            if (Key == Buttons.A)
            {
                // Remove this guy
                GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_ButtonPressed);
                GlobalManagers.UIManager.RemoveUIObject(this);
                GlobalManagers.GameManager.OnGameOverScreenExitted();
            }
        }
    }
}
