/*
 * Builds the in-game heads-up display: the constructor registers this object with the UI manager,
 * giving it no texture of its own, then creates and initializes the player data and weapon panels,
 * while Update only defers to the base object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ShipGameData
{
    public class HUD : UIObject
    {
        PlayerDataHUDPanel PlayerDataPanel;
        WeaponHUDPanel WeaponPanel;

        public HUD()
        {
            TextureID = TextureType.TEXTURE_INVALID;
            GlobalManagers.UIManager.AddUIObject(this);
            
            PlayerDataPanel = new PlayerDataHUDPanel();
            PlayerDataPanel.Init();

            WeaponPanel = new WeaponHUDPanel();
            WeaponPanel.Init();
        }

        public override void Update( GameTime gameTime )
        {
            base.Update( gameTime );
        }
    }
}
