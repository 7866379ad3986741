/*
 * Builds and runs the screen shown when a level is finished. The constructor adds the screen and
 * four child UI objects to the UI manager: the option selector, the exit label, the title image
 * and the score text. It also sets the game-over flag, plays the level-complete sound and saves
 * the high scores. The score text reads the player ship's score at construction, so a player ship
 * must already exist. ButtonPressed handles A by removing this screen, then loading the next
 * level. OnRemove takes the four children out of the UI manager after the base removal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    public class LevelCompleteScreen : UIObject
    {
        //=================================================
        // Menu Fading
        private enum PauseState
        {
            UnPaused,
            Idle,
            FadingIn,
            FadingOut,
        }
        private PauseState State;
        private const int PAUSE_ALPHA = 255;
        private const int PAUSE_OPTIONS_ALPHA = 255;
        private const int PAUSE_FADE_IN = 2000;
        private const int PAUSE_FADE_OUT = 500;
        //=================================================
        private UIObject Exit;
        private UIObject Selector;
        private UIObject VictoryText;
        private UIObject ScoreText;
        //=================================================
        private Vector2 PAUSE_OPTION_SIZE = new Vector2(200, 75);
        /// <summary>
        /// These are fractions of the screen passed to SetPositionByPercent; for example, (0.4,
        /// 0.8) is 40% across and 80% down.
        /// </summary>
        private Vector2 EXIT_POS = new Vector2(0.4f, 0.8f);
        private Vector2 TITLE_POS = new Vector2(0.1f, 0);
        private Vector2 SCORE_POS = new Vector2(0.35f, 0.65f);
        //=================================================
        int ElapsedTime = 0;
        //=================================================


        public LevelCompleteScreen()
        {
            SetPositionByPercent(Vector2.Zero);
            SetSizeByPercent(1f, 1f);
            TextureID = TextureType.TEXTURE_MM_Background;
            GlobalManagers.UIManager.AddUIObject(this);

            // Selector
            Selector = new UIObject();
            Selector.TextureID = TextureType.TEXTURE_OptionSelector;
            Selector.SetSizeByPixels(((int)PAUSE_OPTION_SIZE.X), ((int)PAUSE_OPTION_SIZE.Y));
            GlobalManagers.UIManager.AddUIObject(Selector);

            // Exit
            Exit = new UIObject();
            Exit.SetPositionByPercent(EXIT_POS);
            Exit.SetSizeByPixels(((int)PAUSE_OPTION_SIZE.X), ((int)PAUSE_OPTION_SIZE.Y));
            Exit.TextureID = TextureType.TEXTURE_TEXT_Exit;
            GlobalManagers.UIManager.AddUIObject(Exit);

            // Victory
            VictoryText = new UIObject();
            VictoryText.SetPositionByPercent(TITLE_POS);
            VictoryText.SetSizeByPixels(1000, 500);
            VictoryText.TextureID = TextureType.TEXTURE_TEXT_LevelComplete;
            GlobalManagers.UIManager.AddUIObject(VictoryText);

            // SCORE TEXT
            ScoreText = new UIObject();
            ScoreText.SetPositionByPercent(SCORE_POS);
            // The score is copied into the text once, here, so later score changes do not update
            // this label.
            ScoreText.Text = "SCORE: " + GlobalManagers.GameManager.PlayerShip.Score.ToString();
            // XNA's Color(Vector3) clamps each component to the 0 to 1 range, so 1000 gives full
            // red, and green and blue stay at zero.
            ScoreText.RenderColor = new Color(new Vector3(1000, 0, 0));
            ScoreText.TextScale = new Vector2(1, 1);
            GlobalManagers.UIManager.AddUIObject(ScoreText);

            // The selector gets no position of its own and is parented to the exit label, so it is
            // placed by the option it highlights.
            Selector.Parent = Exit;
            State = PauseState.FadingIn;
            GlobalManagers.GameManager.bIsGameOver = true;

            GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_LevelComplete);

            // SAVE data for high score
            GlobalManagers.GameManager.Scores.SaveScores();
        }
        //=================================================
        // OnRemove
        public override void OnRemove()
        {
            base.OnRemove();

            GlobalManagers.UIManager.RemoveUIObject(Exit);
            GlobalManagers.UIManager.RemoveUIObject(Selector);
            GlobalManagers.UIManager.RemoveUIObject(ScoreText);
            GlobalManagers.UIManager.RemoveUIObject(VictoryText);
        }
        //=================================================
        // ButtonPressed
        public void ButtonPressed(Buttons Key)
        {
            switch (Key)
            {
                case Buttons.A:
                    // The screen removes itself before the next level is loaded, so its children
                    // are unregistered through OnRemove before new level objects are set up.
                    GlobalManagers.UIManager.RemoveUIObject(this);
                    GlobalManagers.GameManager.LoadNextLevel();
                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_LevelTransition);
                    break;
            }
        }
    }
}
