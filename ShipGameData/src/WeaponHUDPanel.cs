/*
 * Builds and refreshes the HUD panel for the player's weapons: an untextured parent panel, four
 * weapon icons in a row, a selector frame, and four level pips per icon, each registered with
 * UIManager in Init. Every Update reads the player ship's active weapon and levels, moves the
 * selector onto that weapon's icon, picks its frame by power mode, and lights pips up to each
 * weapon's level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using ShipGameData.Weapons;

namespace ShipGameData
{
    public class WeaponHUDPanel : UIObject
    {
        private const float PANEL_SCALE = 0.7f;
        private const float PANEL_POS_X = 0.7f;
        private const float PANEL_POS_Y = 0.82f;

        private const int PANEL_SIZE_X = 179;
        private const int PANEL_SIZE_Y = 89;

        private const int SLOT_SIZE_X = 44;
        private const int SLOT_SIZE_Y = 44;

        /// <summary>
        /// Slot X positions step by this: 0, 0.333, 0.666 and 0.999 for slots 1 to 4.
        /// </summary>
        private const float SLOT_SPACING = 0.333f;

        private const int SELECTOR_SIZE_X = 65;
        private const int SELECTOR_SIZE_Y = 84;

        /// <summary>
        /// Applied once in InitWeaponSlotData; later updates only change Selector.Parent, not this
        /// offset.
        /// </summary>
        private const float SELECTOR_POS_OFFSET_X = -0.18f;
        private const float SELECTOR_POS_OFFSET_Y = -0.59f;

        private const float INDICATOR_SPACING = 0.255f;
        private const int INDICATOR_SIZE_X = 13;
        private const int INDICATOR_SIZE_Y = 13;

        private UIObject WeaponSlot1 = new UIObject();
        private UIObject WeaponSlot2 = new UIObject();
        private UIObject WeaponSlot3 = new UIObject();
        private UIObject WeaponSlot4 = new UIObject();

        private UIObject Selector = new UIObject();

        /// <summary>
        /// Sixteen pips, four per weapon: i / 4 picks the slot and i % 4 the level step, so entry 6
        /// is the third pip of slot 2.
        /// </summary>
        private UIObject[] WeaponLevelIndicators = new UIObject[16];

        public override void Init()
        {
            // The panel gets no texture of its own and acts as the parent of the four slot icons.
            TextureID = TextureType.TEXTURE_INVALID;
            SetPositionByPercent(new Vector2(PANEL_POS_X, PANEL_POS_Y));
            SetSizeByPixels(PANEL_SIZE_X, PANEL_SIZE_Y);
            // The panel is registered before its slots, selector and pips, which the two init
            // helpers then register in that order.
            GlobalManagers.UIManager.AddUIObject(this);

            InitWeaponSlotData();
            InitWeaponLevelIndicators();

            base.Init();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The selector and pips are recomputed from the player ship on every frame, not only
            // when the weapon changes.
            UpdateSelectedWeapon();
        }

        private void InitWeaponSlotData()
        {
            // One position vector is reused; each later slot adds SLOT_SPACING to the X of the
            // slot before it.
            Vector2 PositionByPercent = new Vector2(0.0f, 0.0f);

            WeaponSlot1.TextureID = TextureType.TEXTURE_WeaponIcon_1;
            WeaponSlot1.Parent = this;
            WeaponSlot1.SetPositionByPercent(PositionByPercent);
            WeaponSlot1.SetSizeByPixels(SLOT_SIZE_X, SLOT_SIZE_Y);
            GlobalManagers.UIManager.AddUIObject(WeaponSlot1);

            WeaponSlot2.TextureID = TextureType.TEXTURE_WeaponIcon_2;
            WeaponSlot2.Parent = this;
            PositionByPercent.X += SLOT_SPACING;
            WeaponSlot2.SetPositionByPercent(PositionByPercent);
            WeaponSlot2.SetSizeByPixels(SLOT_SIZE_X, SLOT_SIZE_Y);
            GlobalManagers.UIManager.AddUIObject(WeaponSlot2);

            WeaponSlot3.TextureID = TextureType.TEXTURE_WeaponIcon_3;
            WeaponSlot3.Parent = this;
            PositionByPercent.X += SLOT_SPACING;
            WeaponSlot3.SetPositionByPercent(PositionByPercent);
            WeaponSlot3.SetSizeByPixels(SLOT_SIZE_X, SLOT_SIZE_Y);
            GlobalManagers.UIManager.AddUIObject(WeaponSlot3);

            WeaponSlot4.TextureID = TextureType.TEXTURE_WeaponIcon_4;
            WeaponSlot4.Parent = this;
            PositionByPercent.X += SLOT_SPACING;
            WeaponSlot4.SetPositionByPercent(PositionByPercent);
            WeaponSlot4.SetSizeByPixels(SLOT_SIZE_X, SLOT_SIZE_Y);
            GlobalManagers.UIManager.AddUIObject(WeaponSlot4);

            Selector.TextureID = TextureType.TEXTURE_WeaponFrame_P;
            // The selector starts on slot 1 with the power frame; the first UpdateSelectedWeapon
            // sets both from the active weapon.
            Selector.Parent = WeaponSlot1;
            Selector.SetPositionByPercent(new Vector2(SELECTOR_POS_OFFSET_X, SELECTOR_POS_OFFSET_Y));
            Selector.SetSizeByPixels(SELECTOR_SIZE_X, SELECTOR_SIZE_Y);
            GlobalManagers.UIManager.AddUIObject(Selector);
        }

        private void InitWeaponLevelIndicators()
        {
            // Declared outside the loop so Y carries from one pip to the next within a group; case
            // 0 resets it at each group start.
            Vector2 PositionByPercent = new Vector2(0.0f, 0.0f);
            for (int i = 0; i < WeaponLevelIndicators.Length; i++)
            {
                WeaponLevelIndicators[i] = new UIObject();
                WeaponLevelIndicators[i].TextureID = TextureType.TEXTURE_INVALID;
                WeaponLevelIndicators[i].SetSizeByPixels(INDICATOR_SIZE_X, INDICATOR_SIZE_Y);
                GlobalManagers.UIManager.AddUIObject(WeaponLevelIndicators[i]);

                // Indices 0-3 go to slot 1, 4-7 to slot 2, 8-11 to slot 3 and 12-15 to slot 4;
                // with 16 entries the default is never reached.
                int weaponNum = i / 4;
                switch (weaponNum)
                {
                case 0: WeaponLevelIndicators[i].Parent = WeaponSlot1; break;
                case 1: WeaponLevelIndicators[i].Parent = WeaponSlot2; break;
                case 2: WeaponLevelIndicators[i].Parent = WeaponSlot3; break;
                case 3: WeaponLevelIndicators[i].Parent = WeaponSlot4; break;
                default:
                    break;
                }

                switch (i % 4)
                {
                case 0:
                    // The first pip of each group is placed at Y 0.75 of its slot, and each later
                    // pip sits INDICATOR_SPACING higher: 0.75, 0.495, 0.24, -0.015.
                    PositionByPercent = new Vector2(0.7f, 0.75f);
                    WeaponLevelIndicators[i].SetPositionByPercent(PositionByPercent);
                    break;
                case 1:
                    PositionByPercent.Y -= INDICATOR_SPACING;
                    WeaponLevelIndicators[i].SetPositionByPercent(PositionByPercent);
                    break;
                case 2:
                    PositionByPercent.Y -= INDICATOR_SPACING;
                    WeaponLevelIndicators[i].SetPositionByPercent(PositionByPercent);
                    break;
                case 3:
                    PositionByPercent.Y -= INDICATOR_SPACING;
                    WeaponLevelIndicators[i].SetPositionByPercent(PositionByPercent);
                    break;
                default:
                    break;
                }
            }
        }

        private void UpdateSelectedWeapon()
        {
            PlayerShip playerShip = GlobalManagers.GameManager.PlayerShip;
            // PlayerShip is used without a null check, so it must exist whenever the panel
            // updates.
            Weapon weapon = playerShip.GetActiveWeapon();

            // Straight, spread, track and Robotron weapons map to slots 1 to 4; any other weapon
            // type leaves the selector on its previous slot.
            if (weapon is WeaponRobotron)
            {
                Selector.Parent = WeaponSlot4;
            }
            else if (weapon is WeaponStraight)
            {
                Selector.Parent = WeaponSlot1;
            }
            else if (weapon is WeaponSpread)
            {
                Selector.Parent = WeaponSlot2;
            }
            else if (weapon is WeaponTrack)
            {
                Selector.Parent = WeaponSlot3;
            }

            // The frame texture is chosen again every frame, so leaving power mode switches it
            // back on the next update.
            if (weapon.IsInPowerMode())
            {
                Selector.TextureID = TextureType.TEXTURE_WeaponFrame_P;
            }
            else
            {
                Selector.TextureID = TextureType.TEXTURE_WeaponFrame_W;
            }

            int levelStraight;
            int levelSpread;
            int levelTrack;
            int levelRobotron;
            // One call returns all four levels through out parameters, matched to slot order
            // below.
            playerShip.GetWeaponLevels(out levelStraight, out levelSpread, out levelTrack, out levelRobotron);

            for (int i = 0; i < WeaponLevelIndicators.Length; i++)
            {
                // Every pip is reset first, so when a level drops the pips above it lose their
                // texture.
                WeaponLevelIndicators[i].TextureID = TextureType.TEXTURE_INVALID;

                switch (i / 4)
                {
                case 0:
                    // Pip k lights when k <= level: level 0 lights one pip, level 2 lights three,
                    // level 3 or more lights all four, and a negative level lights none.
                    if (i % 4 <= levelStraight)
                    {
                        WeaponLevelIndicators[i].TextureID = TextureType.TEXTURE_WeaponLevelIndicator;
                    }
                    break;
                case 1:
                    if (i % 4 <= levelSpread)
                    {
                        WeaponLevelIndicators[i].TextureID = TextureType.TEXTURE_WeaponLevelIndicator;
                    }
                    break;
                case 2:
                    if (i % 4 <= levelTrack)
                    {
                        WeaponLevelIndicators[i].TextureID = TextureType.TEXTURE_WeaponLevelIndicator;
                    }
                    break;
                case 3:
                    if (i % 4 <= levelRobotron)
                    {
                        WeaponLevelIndicators[i].TextureID = TextureType.TEXTURE_WeaponLevelIndicator;
                    }
                    break;
                default:
                    break;
                }
            }
        }
    }
}
