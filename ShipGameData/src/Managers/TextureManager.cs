/*
 * Maps each TextureType value to a texture loaded through the content pipeline. TextureName lists
 * 66 asset paths in a fixed order, and LoadContent loads them into TextureList at the same
 * indices. GetTexture then uses the enum's integer value as the index. Because lookup is purely
 * positional, each TextureType value must equal the position of its path in TextureName, and
 * inserting or reordering a path shifts every texture after it. LoadContent must run before
 * GetTexture, since until then every slot of TextureList is null.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ShipGameData.Managers
{
    /* Stores the game's texture library. */
    public class TextureManager
    {
        /* Number of textures in the library */
        private const int TEXTURE_COUNT = 66;

        /* Stores all of the game's textures */
        private string[] TextureName = {    "Textures\\DEFAULT",                                     //0
                                            "Textures\\ModelTextures\\Environment\\Clouds",            //1
                                            "Textures\\ModelTextures\\Projectiles\\Straight",          //2
                                            "Textures\\ModelTextures\\Projectiles\\Spread",            //3
                                            "Textures\\ModelTextures\\Projectiles\\Track",             //4
                                            "Textures\\ModelTextures\\Projectiles\\RTBullet",          //5
                                            "Textures\\ModelTextures\\Projectiles\\EnemyProjectile",   //6
                                            "Textures\\ModelTextures\\Ships\\Player_Ship UV_Blue",     //7
                                            "Textures\\ModelTextures\\Ships\\FroggerShip",             //8
                                            "Textures\\ModelTextures\\Ships\\Chopper",                 //9
                                            "Textures\\ModelTextures\\Ships\\Razor",                   //10
                                            "Textures\\ModelTextures\\Ships\\Bomber_HatchDoor",        //11
                                            "Textures\\ModelTextures\\Ships\\Bomber_360Shooter",       //12
                                            "Textures\\ModelTextures\\Ships\\Bomber_Missiles",         //13
                                            "Textures\\ModelTextures\\Ships\\AdvancedFighter",         //14
                                            "Textures\\ModelTextures\\Projectiles\\Missile",           //15
                                            "Textures\\ModelTextures\\Environment\\Asteroid_01_D",     //16
                                            "Textures\\ModelTextures\\Environment\\Space",             //17
                                            "Textures\\ModelTextures\\Environment\\Planet_ZOH",        //18
            
                                            "Textures\\ModelTextures\\Environment\\ZOH_Clouds",        //19
                                            "Textures\\ModelTextures\\Environment\\Gas_Clouds",        //20
                                            "Textures\\ModelTextures\\Environment\\Gas_Clouds_Green",  //21
                                            "Textures\\ModelTextures\\Shield",                        //22

            
                                            "Textures\\ModelTextures\\Environment\\Water",             //23

            
                                            "Textures\\UI\\W_1",                                      //24
                                            "Textures\\UI\\W_2",                                      //25
                                            "Textures\\UI\\W_3",                                      //26
                                            "Textures\\UI\\W_4",                                      //27
                                            "Textures\\UI\\Selector_P",                               //28
                                            "Textures\\UI\\Selector_W",                               //29
                                            "Textures\\UI\\LevelIndicator",                           //30
                                            "Textures\\UI\\Health_Bar_Outer",                         //31
                                            "Textures\\UI\\Health_Bar_Inner",                         //32
                                            "Textures\\UI\\BombIcon",                                 //33
                                            "Textures\\UI\\LivesIcon",                                //34
                                            "Textures\\UI\\PauseScreen",                              //35
                                            "Textures\\UI\\Control_Screen",                           //36
                                            "Textures\\UI\\PowerupKey",                               //37
                                            "Textures\\UI\\Selector",                                 //38

                                            "Textures\\UI\\TextImages\\Text_Start",                           //39
                                            "Textures\\UI\\TextImages\\Text_HighScores",
                                            "Textures\\UI\\TextImages\\Text_Credits",
                                            "Textures\\UI\\TextImages\\Text_Controls",                        //42
                                            "Textures\\UI\\TextImages\\Text_Resume",                        //43
                                            "Textures\\UI\\TextImages\\Text_Exit",                            //44

                                            "Textures\\UI\\TextImages\\Text_Level1",                           //45
                                            "Textures\\UI\\TextImages\\Text_Level2",
                                            "Textures\\UI\\TextImages\\Text_Level3",
                                            "Textures\\UI\\TextImages\\Text_Level4",

                                            "Textures\\UI\\TextImages\\Text_GameOver",
                                            "Textures\\UI\\TextImages\\Text_Victory",
                                            "Textures\\UI\\TextImages\\Text_LevelComplete",

                                            "Textures\\UI\\MainMenu\\MM_GameTitle",        //52
                                            "Textures\\UI\\MainMenu\\MM_Background",       //53
                                            "Textures\\UI\\MainMenu\\MM_Ship",             //54

                                            "Textures\\Particles\\Explosion_01",          //55
                                            "Textures\\Particles\\Explosion_01b",          //56
                                            "Textures\\Particles\\Explosion_02",          //57
                                            "Textures\\Particles\\Blast_Wave",            //58
                                            "Textures\\Particles\\Smoke",                  //59

            
                                            "Textures\\ModelTextures\\Powerups\\Weapon_POD",  //60
                                            "Textures\\ModelTextures\\Powerups\\Health_POD",  //61
                                            "Textures\\ModelTextures\\Powerups\\Life_POD",    //62
                                            "Textures\\ModelTextures\\Powerups\\Bomb_POD",     //63
                                            "Textures\\ModelTextures\\Powerups\\Shield_POD",   //64
            "Textures\\plus"   //65
                                            
                                        };

        /* Holds our texture list while the game is running */
        private Texture2D[] TextureList = new Texture2D[TEXTURE_COUNT];

        /// <summary>
        /// Loads one texture per path, walking indices 0 to 65 and storing each at the index of its
        /// name. The loop bound is TEXTURE_COUNT rather than the array length, so a path added to
        /// TextureName without raising the constant is never loaded. A constant larger than the
        /// name list makes TextureName[i] throw IndexOutOfRangeException. Calling this again with
        /// the same ContentManager returns its cached instances rather than reading the assets
        /// again.
        /// </summary>
        public void LoadContent(ContentManager ContentManager)
        {
            /* Load each texture in the game */
            for (int i = 0; i < TEXTURE_COUNT; ++i)
            {
                // ContentManager.Load takes the path relative to the content root, without the
                // file extension, and throws if the asset cannot be found; a throw here stops the
                // loop, leaving that slot and every later one null.
                TextureList[i] = ContentManager.Load<Texture2D>(TextureName[i]);
            }
        }

        /* Unload the texture library */
        public void UnloadContent()
        {

        }

        /* Returns the requested texture based on the type */
        public Texture2D GetTexture(TextureType Type)
        {
            // Values at or past TEXTURE_COUNT return null instead of indexing past the array; with
            // 66 textures, a value of 66 or more falls here. Callers must handle null, which also
            // comes back for any slot whose load never ran.
            if ((int)Type >= TEXTURE_COUNT)
                return null;

            // The cast turns the enum into its underlying integer, so a TextureType whose value is
            // 7 returns the texture loaded from index 7 of TextureName. The result is the shared
            // instance held in TextureList and owned by the ContentManager, so callers must not
            // dispose it.
            return TextureList[(int)Type];
        }
    }
}
