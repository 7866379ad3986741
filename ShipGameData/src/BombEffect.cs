/*
 * Plays the bomb's full-screen flash and applies its damage, all from inside Draw. Each frame that
 * the game is neither paused nor over, Draw advances two millisecond timers from the frame time.
 * One timer fires the blast once, after 250 ms. The blast hits enemy ships, missiles and
 * projectiles within 500 units of the player ship. The other timer fades the flash in almost at
 * once and then out over one second. The object registers itself with the UI manager when
 * constructed and removes itself when the fade-out ends, so constructing one is all a caller does.
 */
using System.Collections.Generic;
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
    public class BombEffect : UIObject
    {
        private const int FADE_IN_TIME =      1;
        private const int FADE_OUT_TIME =  1000;
        private const float BOMB_RADIUS = 500f;

        private int ElapsedTime = 0;        //time the flash has been on the screen
        private int BlastTime = 0;

        private bool bHasBlastedEnemies = false;       

        /// <summary>
        /// Never registered with the UI manager, so it is drawn only by the Flash.Draw call at the
        /// end of Draw.
        /// </summary>
        UIObject Flash = new UIObject();
        Vector2 StartingPosition = new Vector2(0.0f, 0.0f);
        Vector2 StartingSize = new Vector2(1.0f, 1.0f);

        bool bFadingIn = true;

        public BombEffect()
        {
            Flash.SetPositionByPercent(StartingPosition);
            Flash.SetSizeByPercent(StartingSize.X, StartingSize.Y);
            Flash.TextureID = TextureType.TEXTURE_Default;

            GlobalManagers.UIManager.AddUIObject(this);
        }

        public override void Draw(GameTime gameTime, SpriteBatch SpriteBatch)
        {
            // Returning before the timers advance freezes both the blast delay and the fade while
            // paused or after game over.
            if (GlobalManagers.GameManager.IsPaused() || GlobalManagers.GameManager.IsGameOver())
                return;

            base.Draw(gameTime, SpriteBatch);

            //update missile stuff
            BlastTime += gameTime.ElapsedGameTime.Milliseconds;

            // The flag limits the blast to a single frame; BlastTime is never reset, so later
            // frames skip this block.
            if (BlastTime > 250 && !bHasBlastedEnemies)
            {
                //update enemy ships first
                List<GameObject> EnemyShipsWithinRadius;

                GlobalManagers.ObjectManager.GetObjectsInRadius(typeof(EnemyShip),
                                                                GlobalManagers.GameManager.PlayerShip.Position,
                                                                BOMB_RADIUS,
                                                                out EnemyShipsWithinRadius);

                for (int i = 0; i < EnemyShipsWithinRadius.Count; i++)
                {
                    (EnemyShipsWithinRadius[i] as EnemyShip).TakeDamage(GlobalManagers.GameManager.GameStats.BombDamage, null);
                }

                //update missiles next
                List<GameObject> EnemyMissilesWithinRadius;

                GlobalManagers.ObjectManager.GetObjectsInRadius(typeof(Missile),
                                                                GlobalManagers.GameManager.PlayerShip.Position,
                                                                BOMB_RADIUS,
                                                                out EnemyMissilesWithinRadius);

                for (int i = 0; i < EnemyMissilesWithinRadius.Count; i++)
                {
                    (EnemyMissilesWithinRadius[i] as Missile).TakeDamage(GlobalManagers.GameManager.GameStats.BombDamage, null);
                }

                //update projectiles
                List<GameObject> EnemyProjectilesWithinRadius;

                GlobalManagers.ObjectManager.GetObjectsInRadius(typeof(Projectile),
                                                                GlobalManagers.GameManager.PlayerShip.Position,
                                                                BOMB_RADIUS,
                                                                out EnemyProjectilesWithinRadius);

                for (int i = 0; i < EnemyProjectilesWithinRadius.Count; i++)
                {
                    (EnemyProjectilesWithinRadius[i] as Projectile).bDestroy = true;
                }

                bHasBlastedEnemies = true;
            }

            ElapsedTime += gameTime.ElapsedGameTime.Milliseconds;

            if (bFadingIn)
            {
                // With a 1 ms fade-in, any frame of 1 ms or more gives at least 255 (16 ms gives
                // 4080), so the fade-in ends on the first such frame.
                int CurrentFlashAlpha = (int)((255f * ElapsedTime) / FADE_IN_TIME);

                if (CurrentFlashAlpha >= 255)
                {
                    bFadingIn = false;
                    // Restarting the timer lets the fade-out count from zero.
                    ElapsedTime = 0;
                }
                else
                {
                    Flash.RenderColor.A = (byte)CurrentFlashAlpha;
                }
            }

            else
            {
                // Example: 500 ms into the fade-out gives 255 - 127.5, truncated to 127; at 1000
                // ms or later the value reaches zero.
                int CurrentFlashAlpha = (int)(255f - ((255f * ElapsedTime) / FADE_OUT_TIME));

                if (CurrentFlashAlpha <= 0)
                {
                    // Removal ends the effect; returning skips the flash draw for this frame.
                    GlobalManagers.UIManager.RemoveUIObject(this);
                    return;
                }
                Flash.RenderColor.A = (byte)CurrentFlashAlpha;
            }

            Flash.Draw(gameTime, SpriteBatch);
        }
    }
}
