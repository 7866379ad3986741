using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    /// <summary>
    /// Full-screen controls page. A or B closes it and returns to the main menu or, when opened
    /// from the pause screen, to the pause screen.
    /// </summary>
    public class ControlScreen : UIObject
    {
        public bool bIsFromPause = false;

        public ControlScreen()
        {
            TextureID = TextureType.TEXTURE_ControlScreen;
            SetPositionByPercent(Vector2.Zero);
            SetSizeByPercent(1.0f, 1.0f);
            GlobalManagers.UIManager.AddUIObject(this);
        }

        public void ButtonPressed(Buttons Key)
        {
            if (Key == Buttons.A || Key == Buttons.B)
            {
                GlobalManagers.UIManager.RemoveUIObject(this);

                // The pause screen routes every button here for as long as it holds this screen.
                if (bIsFromPause)
                {
                    GlobalManagers.GameManager.PauseScreen.ControlScreen = null;
                }
                else
                {
                    GlobalManagers.GameManager.MainMenu.BackToMainMenu();
                }
                GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_ButtonPressed);
            }
        }
    }
}
