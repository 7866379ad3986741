/*
 * Runs the homing-missile reticule. While targeting is on, the reticule's screen position is
 * mapped into the world and the first EnemyShip within 8 units becomes the target; staying on the
 * same ship for more than 0.5 s arms firing, and turning targeting off with an armed lock fires a
 * missile and resets the lock. A lock cue plays while a ship is under the reticule, and a ping
 * sounds about every half second while none is.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
    public class ReticuleUIObject : UIObject
    {
        private const float RETICULE_SPEED = 10.0f;//pixels per tick
        private const float RETICULE_WORLD_RADIUS = 8.0f; //radius representing radius on screen of enemies up for consideration

        private const float TARGETTING_DURATION = 0.5f; //expect a float in seconds

        public bool bTargetting;
        
        private EnemyShip Target;
        private Vector3 WorldPosition;
        private float TimeAboveTarget; //seconds above the target in track mode
        private bool bOkForMissileFire;

        private int ElapsedTime_SoundPing; //mili
        Cue Cue_HomingLock;

        /// <summary>
        /// Registers itself with UIManager on construction and fetches the lock cue once; that cue
        /// is then paused and resumed rather than fetched again.
        /// </summary>
        public ReticuleUIObject()
        {
            WorldPosition = Vector3.Zero;
            Target = null;

            TextureID = TextureType.TEXTURE_Reticule;
            GlobalManagers.UIManager.AddUIObject(this);

            TimeAboveTarget = 0;
            bOkForMissileFire = false;

            ElapsedTime_SoundPing = 0;

            SetSizeByPixels(50, 50);
            Origin = new Vector2(GetSize().X * 0.6f, GetSize().Y * 0.6f);

            Cue_HomingLock = GlobalManagers.SoundManager.GetCue(SoundID.SOUND_ReticuleLock);
        }

        public void EnableTargetting(bool bOn)
        {
            if (bOn)
            {
                if (bTargetting)
                    return;

                bTargetting = true;

                // Starting targeting snaps the reticule to the player ship's screen position;
                // calls while already on return early, so the reticule is not moved back.
                SetPositionByPixels(GlobalManagers.CameraManager.WorldToScreenCoords(GlobalManagers.GameManager.PlayerShip.Position));
            }
            else
            {
                if (!bTargetting)
                    return;

                // Ending targeting fires only with an armed lock; otherwise Target and the lock
                // time are left as they were.
                if (Target != null && bOkForMissileFire)
                {
                    GlobalManagers.GameManager.PlayerShip.FireMissile(Target);

                    ResetMissileTargetting();
                }

                bTargetting = false;
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch SpriteBatch)
        {
            if (!bTargetting)
                return;

            base.Draw(gameTime, SpriteBatch);
        }

        public void UpdatePosition(Vector2 RightStickMotion)
        {
            if (RightStickMotion != Vector2.Zero)
            {
                // Stick up is positive Y while screen Y grows downward, so input (0.5, 1) becomes
                // (0.5, -1) and moves the reticule by (5, -10) pixels.
                RightStickMotion.Y *= -1;

                SetPositionByPixels( GetPosition() + (RightStickMotion * RETICULE_SPEED) );
            }

            WorldPosition = GlobalManagers.CameraManager.ScreenToWorldCoords( new Point((int)GetPosition().X, (int)GetPosition().Y));
        }

        public override void Update(GameTime gameTime)
        {
            if (GlobalManagers.GameManager.IsPaused() || GlobalManagers.GameManager.IsGameOver())
            {
                return;
            }

            if (!bTargetting) //nothing to track when not targetting
            {
                return;
            }


            // Zero motion keeps the screen position and only refreshes WorldPosition, so the world
            // point follows the camera.
            UpdatePosition(Vector2.Zero);
            List<GameObject> TargetList;
            GlobalManagers.ObjectManager.GetObjectsInRadius(typeof(EnemyShip), WorldPosition, RETICULE_WORLD_RADIUS, out TargetList);

            if (TargetList.Count > 0)
            {
                    // Only the first ship the radius query returns is considered.
                    EnemyShip SelectedTarget = (EnemyShip)TargetList[0];

                    if (Target == null || SelectedTarget != Target)
                    {
                        Target = SelectedTarget;
                        TimeAboveTarget = 0;
                        bOkForMissileFire = false;
                    }
                    else if( SelectedTarget == Target )
                    {
                        // The timer grows only while the same ship stays first; at 60 fps it
                        // passes 0.5 s after 31 such frames.
                        TimeAboveTarget += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }

                    if (!Cue_HomingLock.IsPlaying)
                        Cue_HomingLock.Play();
                    else
                        Cue_HomingLock.Resume();
            }
            else
            {   
                // Losing the ship pauses the lock cue but keeps Target and TimeAboveTarget, so
                // returning to the same ship carries on the count.
                if( Cue_HomingLock.IsPlaying )
                    Cue_HomingLock.Pause();

                // This counter is not cleared when a target is found, so the ping timing resumes
                // where it stopped.
                ElapsedTime_SoundPing += gameTime.ElapsedGameTime.Milliseconds;
                if (ElapsedTime_SoundPing > 500)
                {
                    GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_ReticulePing1);
                    ElapsedTime_SoundPing = 0;
                }
            }

            //check for missile fire
            if (TimeAboveTarget > TARGETTING_DURATION) 
            {
                // Once armed, firing stays armed until a different ship is picked or a shot resets
                // it.
                bOkForMissileFire = true;
            }
        }

        private void ResetMissileTargetting()
        {
            bOkForMissileFire = false;
            TimeAboveTarget = 0;
            Target = null;

            if (Cue_HomingLock.IsPlaying)
                Cue_HomingLock.Pause();
        }

    }
}
