// The placeholder look of each asset: a colour per texture and a box size per model.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;

static class Art
{
    /// <summary>
    /// RGBA by the texture's file name. Menu option images are translucent so that the selector
    /// drawn beneath the highlighted one shows through; full-screen pages are light so the black
    /// text on them reads; the pause page is dark, and the game shows through its faded alpha.
    /// </summary>
    static readonly Dictionary<string, uint> Colors = new Dictionary<string, uint>
    {
        { "DEFAULT", 0xFFFFFFFF },
        { "Clouds", 0xE0E0F050 }, { "ZOH_Clouds", 0xF0F0F060 }, { "Gas_Clouds", 0xA050C060 }, { "Gas_Clouds_Green", 0x50C05060 },
        { "Straight", 0xFFFF40FF }, { "Spread", 0x40FF40FF }, { "Track", 0x40C0FFFF }, { "RTBullet", 0xFF40FFFF },
        { "EnemyProjectile", 0xFF3020FF }, { "Missile", 0xE0E0E0FF },
        { "Player_Ship UV_Blue", 0x3070FFFF }, { "FroggerShip", 0x40A040FF }, { "Chopper", 0xA08040FF }, { "Razor", 0xC04040FF },
        { "Bomber_HatchDoor", 0x806040FF }, { "Bomber_360Shooter", 0x8040A0FF }, { "Bomber_Missiles", 0x408080FF },
        { "AdvancedFighter", 0xD0D030FF },
        { "Asteroid_01_D", 0x807060FF }, { "Space", 0x080818FF }, { "Planet_ZOH", 0x905030FF }, { "Shield", 0x40E0FF60 },
        { "Water", 0x2040A0FF },
        { "W_1", 0xFFFF40FF }, { "W_2", 0x40FF40FF }, { "W_3", 0x40C0FFFF }, { "W_4", 0xFF40FFFF },
        { "Selector_P", 0xFF404090 }, { "Selector_W", 0x4060FF90 }, { "LevelIndicator", 0xFFD020FF },
        { "Health_Bar_Outer", 0x404040FF }, { "Health_Bar_Inner", 0x30D050FF }, { "BombIcon", 0xFF8020FF }, { "LivesIcon", 0x3070FFFF },
        { "PauseScreen", 0x101030FF }, { "Control_Screen", 0xC8DCC8FF }, { "PowerupKey", 0xC0C0C0FF }, { "Selector", 0xFFE000FF },
        { "Text_Start", 0x2060C080 }, { "Text_HighScores", 0x20A06080 }, { "Text_Credits", 0xA0602080 },
        { "Text_Controls", 0x8030A080 }, { "Text_Resume", 0x2060C080 }, { "Text_Exit", 0xC0202080 },
        { "Text_Level1", 0x3080E080 }, { "Text_Level2", 0x30B07080 }, { "Text_Level3", 0xD0803080 }, { "Text_Level4", 0xC0306080 },
        { "Text_GameOver", 0xB02020FF }, { "Text_Victory", 0xD0B020FF }, { "Text_LevelComplete", 0x30A050FF },
        { "MM_GameTitle", 0x3C5AA0FF }, { "MM_Background", 0xC8D2E6FF }, { "MM_Ship", 0x963C3CFF },
        { "Explosion_01", 0xFF8020FF }, { "Explosion_01b", 0xFFD040FF }, { "Explosion_02", 0xFF5020FF },
        { "Blast_Wave", 0xC0E0FFFF }, { "Smoke", 0x808080FF },
        { "Weapon_POD", 0xFF4040FF }, { "Health_POD", 0x40FF40FF }, { "Life_POD", 0x4080FFFF }, { "Bomb_POD", 0xFF9020FF },
        { "Shield_POD", 0x40FFFFFF }, { "plus", 0xFF2020C0 },
    };

    public static uint TextureColor(string AssetName)
    {
        return Colors[Path.GetFileName(AssetName.Replace('\\', '/'))];
    }

    /// <summary>
    /// Half extents by the model's file name: at the Scale its class sets, about the size of the
    /// object's collision sphere; backdrops sized for their place in the scene.
    /// </summary>
    static readonly Dictionary<string, Vector3> HalfSizes = new Dictionary<string, Vector3>
    {
        { "Space", new Vector3(1200, 1, 800) },             // Scale 4, 5000 below the camera
        { "Clouds", new Vector3(30, 1, 30) },
        { "Water", new Vector3(1500, 1, 1500) },
        { "Player_Ship", new Vector3(7, 2, 7) },
        { "Projectile_01", new Vector3(1, 1, 3) },
        { "Projectile_02", new Vector3(1.5f, 1, 1.5f) },
        { "Projectile_03", new Vector3(1.5f, 1, 1.5f) },
        { "Projectile_04", new Vector3(1.5f, 1, 1.5f) },     // Scale 0.75
        { "EnemyProjectile", new Vector3(2, 1, 2) },
        { "Missile", new Vector3(1, 1, 4) },
        { "Shield", new Vector3(20, 4, 20) },
        { "Powerup", new Vector3(16, 16, 4) },              // Scale 0.5, tipped on its back
        { "Fighter_01_Nessus", new Vector3(0.28f, 0.1f, 0.28f) },  // Scale 25
        { "Fighter_02_Frogger", new Vector3(0.47f, 0.15f, 0.47f) }, // Scale 15
        { "Fighter_03_Chopper", new Vector3(7, 2, 7) },
        { "Fighter_04_Razer", new Vector3(2, 0.5f, 2) },    // Scale 5
        { "Bomber_01_Bomber", new Vector3(1.25f, 0.3f, 1.25f) },   // Scale 20
        { "Bomber_02_RAILGUN", new Vector3(1, 0.3f, 1) },   // Scale 20
        { "Bomber_03_Missiles", new Vector3(2000, 500, 2000) },    // Scale 0.01
        { "Asteroid_01", new Vector3(20, 20, 20) },
        { "Planet_ZOH", new Vector3(30, 30, 30) },
        { "ZOH_Clouds", new Vector3(30, 30, 30) },
        { "Gas_Clouds", new Vector3(10, 1, 10) },
    };

    public static Vector3 ModelHalfSize(string AssetName)
    {
        return HalfSizes[Path.GetFileName(AssetName.Replace('\\', '/'))];
    }
}
