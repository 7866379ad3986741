/*
 * Draws the player's heads-up panel and keeps it in step with the player ship each frame. Init
 * sets up the panel as a container and parents an outer health bar, bomb and lives icons and four
 * text boxes to it, with the inner health bar parented to the outer bar. It registers each of them
 * with the UI manager. Update then reads health, bombs, lives, score and score modifier from
 * GameManager.PlayerShip. Text is rewritten every frame, while the displayed health moves toward
 * the real value at a fixed rate and sets the inner bar's width.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ShipGameData.Managers;


namespace ShipGameData
{
    public class PlayerDataHUDPanel : UIObject
    {
        /// <summary>
        /// Despite the name, this rate applies both to falling and rising health, in health units
        /// per second.
        /// </summary>
        const float HEALTH_DECREASE_RATE = 500f;

        public override void Init()
        {
            // Starting from the maximum health makes the bar begin full; Update then moves it
            // toward the ship's actual health.
            CurrentHealth = GlobalManagers.GameManager.GameStats.Health_Player;

            base.Init();
            // Assigned after base.Init, so this value replaces whatever base.Init leaves in
            // TextureID.
            TextureID = TextureType.TEXTURE_INVALID;
            SetPositionByPercent(new Vector2(STARTING_POS_X, STARTING_POS_Y));
            SetSizeByPixels(SIZE_X, SIZE_Y);

            GlobalManagers.UIManager.AddUIObject(this);

            //setup health bar outer
            HealthBar.TextureID = TextureType.TEXTURE_HealthBarOutter;
            HealthBar.Parent = this;
            HealthBar.SetPositionByPercent(Vector2.Zero);
            HealthBar.SetSizeByPixels(SIZE_X, HB_SIZE_Y);
            GlobalManagers.UIManager.AddUIObject(HealthBar);

            //setup health bar inner
            HealthBarInner.TextureID = TextureType.TEXTURE_HealthBarInner;
            HealthBarInner.Parent = HealthBar;
            HealthBarInner.SetPositionByPercent(new Vector2(HBI_POS_X, HBI_POS_Y));
            HealthBarInner.SetSizeByPixels(HBI_SIZE_X, HBI_SIZE_Y);
            GlobalManagers.UIManager.AddUIObject(HealthBarInner);

            //setup bomb icon
            BombIcon.TextureID = TextureType.TEXTURE_BombIcon;
            BombIcon.Parent = this;
            BombIcon.SetPositionByPercent(new Vector2(BOMB_POS_X, BOMB_POS_Y));
            BombIcon.SetSizeByPixels(ICON_SIZE, ICON_SIZE);
            GlobalManagers.UIManager.AddUIObject(BombIcon);

            //set up lives icon
            LivesIcon.TextureID = TextureType.TEXTURE_LivesIcon;
            LivesIcon.Parent = this;
            LivesIcon.SetPositionByPercent(new Vector2(LIVES_POS_X, LIVES_POS_Y));
            LivesIcon.SetSizeByPixels(ICON_SIZE, ICON_SIZE);
            GlobalManagers.UIManager.AddUIObject(LivesIcon);

            //setup bomb box
            BombTextBox.TextScale = TEXT_SCALE;
            // The four text boxes get colour, scale, parent and position but no text or size here;
            // Update supplies the text on every frame.
            BombTextBox.RenderColor = TextColor;
            BombTextBox.Parent = this;
            BombTextBox.SetPositionByPercent(new Vector2(BOMB_TEXT_POS_X, BOMB_TEXT_POS_Y));
            GlobalManagers.UIManager.AddUIObject(BombTextBox);

            //setup lives box
            LivesTextBox.TextScale = TEXT_SCALE;
            LivesTextBox.RenderColor = TextColor;
            LivesTextBox.Parent = this;
            LivesTextBox.SetPositionByPercent(new Vector2(LIVES_TEXT_POS_X, LIVES_TEXT_POS_Y));
            GlobalManagers.UIManager.AddUIObject(LivesTextBox);

            //setup score box
            ScoreTextBox.TextScale = TEXT_SCALE;
            ScoreTextBox.RenderColor = TextColor;
            ScoreTextBox.Parent = this;
            ScoreTextBox.SetPositionByPercent(new Vector2(SCORE_TEXT_POS_X, SCORE_TEXT_POS_Y));
            GlobalManagers.UIManager.AddUIObject(ScoreTextBox);

            //setup score mod box
            ScoreModTextBox.TextScale = TEXT_SCALE;
            ScoreModTextBox.RenderColor = TextColor;
            ScoreModTextBox.Parent = this;
            ScoreModTextBox.SetPositionByPercent(new Vector2(SCORE_MOD_TEXT_POS_X, SCORE_MOD_TEXT_POS_Y));
            GlobalManagers.UIManager.AddUIObject(ScoreModTextBox);
        }

        public override void Update(GameTime gameTime)
        {
            //bleed off health over short amount of time
            if (CurrentHealth != GlobalManagers.GameManager.PlayerShip.Health)
            {
                // Inside this branch the two values differ, so exactly one of the checks below
                // sets the direction; the false default covers a drop.
                bool bIncrease = false;

                //increase or decrease health?
                if (GlobalManagers.GameManager.PlayerShip.Health < CurrentHealth)
                {
                    bIncrease = false;
                }

                else if (GlobalManagers.GameManager.PlayerShip.Health > CurrentHealth)
                {
                    bIncrease = true;
                }

                //decrease about 500 health per second until we reach player health
                if (!bIncrease)
                {
                    // Example: at 500 per second, a 16 ms frame moves the shown health by 8, so a
                    // drop from 1000 to 800 takes 0.4 s; the clamp on the next line stops it from
                    // passing the target.
                    CurrentHealth -= HEALTH_DECREASE_RATE * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (CurrentHealth < GlobalManagers.GameManager.PlayerShip.Health)
                        CurrentHealth = GlobalManagers.GameManager.PlayerShip.Health;
                }
                else
                {
                    CurrentHealth += HEALTH_DECREASE_RATE * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (CurrentHealth > GlobalManagers.GameManager.PlayerShip.Health)
                        CurrentHealth = GlobalManagers.GameManager.PlayerShip.Health;
                }
            }

            //adjust bar length accordingly
            CurrentHealthPct = CurrentHealth * (1f / GlobalManagers.GameManager.GameStats.Health_Player);

            // Width is the full 101 px scaled by the fraction of maximum health shown and
            // truncated. With a maximum of 1000 and 500 shown, the fraction is 0.5 and the width
            // 50. The height stays whatever the bar already has, 20 after Init.
            HealthBarInner.SetSizeByPixels((int)(HBI_SIZE_X * CurrentHealthPct), (int)HealthBarInner.GetSize().Y);

            //adjust bombs
            BombTextBox.Text = "x" + GlobalManagers.GameManager.PlayerShip.Bombs;

            //adjust lives
            int DisplayLives = GlobalManagers.GameManager.PlayerShip.Lives - 1;
            // Lives are shown one lower than PlayerShip.Lives, so 3 lives display as x2.
            LivesTextBox.Text = "x" + DisplayLives.ToString();

            //adjust score
            ScoreTextBox.Text = GlobalManagers.GameManager.PlayerShip.Score.ToString();

            //adjust modifier
            ScoreModTextBox.Text = "x" + GlobalManagers.GameManager.PlayerShip.ScoreModifier.ToString();
            
            base.Update(gameTime);
        }

        const float PANEL_SCALE = 0.75f;        //how big it is
        const float STARTING_POS_X = 0.1f;      //default position
        const float STARTING_POS_Y = 0.7f;

        /// <summary>
        /// Both the panel and the outer health bar use SIZE_X, so the outer bar spans the panel's
        /// full width.
        /// </summary>
        const int SIZE_X = 150;                     //size
        const int SIZE_Y = 150;

        const int HB_SIZE_X = 150;              //size of the health bar outter
        const int HB_SIZE_Y = 75;

        /// <summary>
        /// Full width of the inner bar at maximum health; Update scales only this width.
        /// </summary>
        const int HBI_SIZE_X = 101;              //size of the health bar inner
        const int HBI_SIZE_Y = 20;              

        const float HBI_POS_X = 0.180f;             //position of the health bar inner
        const float HBI_POS_Y = 0.360f;

        const int ICON_SIZE = 30;

        /// <summary>
        /// Each icon and its count share a row at 0.45: the bomb icon at 0.05 with its count at
        /// 0.27, the lives icon at 0.54 with its count at 0.74.
        /// </summary>
        const float BOMB_POS_X = 0.05f;
        const float BOMB_POS_Y = 0.45f;

        const float LIVES_POS_X = 0.54f;
        const float LIVES_POS_Y = 0.45f;

        const float BOMB_TEXT_POS_X = 0.27f;
        const float BOMB_TEXT_POS_Y = 0.45f;

        const float LIVES_TEXT_POS_X = 0.74f;
        const float LIVES_TEXT_POS_Y = 0.45f;

        const float SCORE_TEXT_POS_X = 0.5f;
        const float SCORE_TEXT_POS_Y = 0.67f;

        /// <summary>
        /// Score modifier and score share the row at 0.67, the modifier at the left edge and the
        /// score halfway across.
        /// </summary>
        const float SCORE_MOD_TEXT_POS_X = 0.0f;
        const float SCORE_MOD_TEXT_POS_Y = 0.67f;

        Color TextColor = new Color(247, 95, 21); 

        Vector2 TEXT_SCALE = new Vector2(0.45f, 0.45f);

        UIObject HealthBar = new UIObject();
        UIObject HealthBarInner = new UIObject();
        float CurrentHealthPct = 1.0f;                  //current health in terms of percentage basedo n max health

        UIObject BombIcon = new UIObject();
        UIObject LivesIcon = new UIObject();

        UIObject BombTextBox = new UIObject();
        UIObject LivesTextBox = new UIObject();
        UIObject ScoreTextBox = new UIObject();
        UIObject ScoreModTextBox = new UIObject();

        /// <summary>
        /// The health value currently shown, which trails PlayerShip.Health during the animation
        /// and is set to the maximum by Init.
        /// </summary>
        float CurrentHealth = 0f;                   //used for animations
        bool bIsAdjusting = false;                  //checks if were adjusting the health
    }
}
