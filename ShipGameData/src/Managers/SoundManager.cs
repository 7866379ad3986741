/*
 * Plays game audio through an XACT audio engine with one wave bank and one sound bank loaded from
 * fixed content paths. PlaySound fires one-shot cues by SoundID, while GetCue hands back a cue for
 * the caller to play and, for every mapped ID except the reticule lock, records it in
 * LoopingSounds. Update pauses recorded cues that are playing while the game is paused or over and
 * resumes paused ones otherwise; StartLevelMusic and StopLevelMusic keep the current track in
 * MusicTrack. Initialize must run before any other member, since each path uses the engine or
 * banks it creates.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace ShipGameData.Managers
{
	public class SoundManager
	{
		AudioEngine AudioEngine;
		SoundBank SoundBank;
		WaveBank WaveBank;
        public Cue MusicTrack;
        
		/// <summary>
		/// Holds cues handed out by GetCue; entries leave only through StopCue or Shutdown, so
		/// Update keeps pausing and resuming them until then.
		/// </summary>
		public List<Cue> LoopingSounds = new List<Cue>();

		public void Update(GameTime gameTime)
		{
			// While paused or over, AudioEngine.Update is skipped as well, so the engine is not
			// pumped until play resumes.
			if (GlobalManagers.GameManager.IsPaused() ||
				GlobalManagers.GameManager.IsGameOver())
			{
				foreach (Cue Sound in LoopingSounds)
				{
					if (Sound.IsPlaying)
					{
						Sound.Pause();
					}
				}
			}
			else
			{
				foreach (Cue Sound in LoopingSounds)
				{
					if (Sound.IsPaused)
					{
						Sound.Resume();
					}
				}
				
				AudioEngine.Update();
			}
		}

		public void Initialize()
		{
			// The banks take the engine in their constructors, so the engine is created first; the
			// paths are relative to the working directory.
			AudioEngine = new AudioEngine("Content\\Audio\\Audio.xgs");
			WaveBank = new WaveBank(AudioEngine, "Content\\Audio\\Wave Bank.xwb");
			SoundBank = new SoundBank(AudioEngine, "Content\\Audio\\Sound Bank.xsb");
		}

		public void Shutdown()
		{
			LoopingSounds.Clear();
		}

		public void OnEnemyKilled(GameObject KilledObject)
		{
			// IsSubclassOf is false when the type is EnemyBoss itself, so only types derived from
			// it get the boss explosion; everything else, including a plain EnemyBoss, plays the
			// standard explosion.
			if (KilledObject.GetType().IsSubclassOf(typeof(EnemyBoss)))
			{
				PlaySound(SoundID.SOUND_BossExplosion3);
			}
			else
			{
				PlaySound(SoundID.SOUND_Explosion1);
			}
		}

		public void OnEnemyDamaged(GameObject HitObject, GameObject Projectile)
		{
			// Starting at 0 means a null projectile, or one whose exact type matches none below,
			// is handled like a StraightBullet; the comparisons are exact, so subclasses of these
			// bullets also land on 0.
			int type = 0;

			if (Projectile != null)
			{
				if (Projectile.GetType() == typeof(StraightBullet))
				{
					type = 0;
				}
				else if (Projectile.GetType() == typeof(SpreadBullet))
				{
					type = 1;
				}
				else if (Projectile.GetType() == typeof(TrackBullet))
				{
					type = 2;
				}
				else if (Projectile.GetType() == typeof(RTBullet))
				{
					type = 3;
				}
				else if (Projectile.GetType() == typeof(Missile))
				{
					// A Missile maps to 4, which has no case in the switch, so missile hits play
					// nothing here.
					type = 4;
				}
			}

			switch (type)
			{
				case 0:
				{
					// For type 0 the sound depends on who was hit: the player ship gets damage2,
					// anything else damage1.
					if (HitObject.GetType() == typeof(PlayerShip))
					{
						PlaySound(SoundID.SOUND_Damage2);
					}
					else
					{
						PlaySound(SoundID.SOUND_Damage1);
					}
				}
				break;
				
				case 1:
				PlaySound(SoundID.SOUND_Damage2);
				break;

				case 2:
				PlaySound(SoundID.SOUND_Damage3);
				break;

				case 3:
				PlaySound(SoundID.SOUND_Damage4);
				break;
			}
		}

		public Cue GetCue(SoundID ID)
		{
			// Every mapped cue is tracked unless its case clears this flag.
			bool bAdd = true;

			Cue Sound = null;
			switch (ID)
			{
				case SoundID.SOUND_ReticuleLock:
				// Not tracked, so Update never pauses or resumes this cue.
				Sound = SoundBank.GetCue("hominglock1");
				bAdd = false;
				break;

				case SoundID.SOUND_MissileComplete:
				Sound = SoundBank.GetCue("missilecomplete");
				break;

				case SoundID.SOUND_MissileComplete_Enemy:
				Sound = SoundBank.GetCue("enemy_missilecomplete");
				break;

				case SoundID.SOUND_Track1_Boss:
				Sound = SoundBank.GetCue("boss_intro1");
				break;

				case SoundID.SOUND_Track2_Level:
				Sound = SoundBank.GetCue("Track2_level");
				break;

				case SoundID.SOUND_Track3_MainMenu:
				Sound = SoundBank.GetCue("Track3_mainmenu");
				break;
			}

			// An ID with no case leaves Sound null, so nothing is added and null is returned.
			if (Sound != null)
			{
				if (bAdd)
				{
					LoopingSounds.Add(Sound);
				}
			}

			return Sound;
		}

		public void StopCue(Cue CueToStop)
		{
			// Removing from the list first keeps Update from resuming the cue; Remove just returns
			// false if the cue was never tracked.
			LoopingSounds.Remove(CueToStop);
			CueToStop.Stop(AudioStopOptions.Immediate);
		}

		/// <summary>
		/// Fire-and-forget: PlayCue gives no handle back, so these sounds cannot be paused or
		/// stopped, and IDs with no case play nothing. Some IDs share a cue, e.g. all four spread
		/// shot levels play laser2, and BossDamage3 and BossDamage4 both play bossdamage3.
		/// </summary>
		public void PlaySound(SoundID ID)
		{
			switch (ID)
			{
				case SoundID.SOUND_MM_ButtonPressed:
				SoundBank.PlayCue("menu_select1");
				break;

				case SoundID.SOUND_MM_HighlightMoved:
				SoundBank.PlayCue("menu_highlight2");
				break;

				case SoundID.SOUND_PauseIn:
				SoundBank.PlayCue("pause_in");
				break;

				case SoundID.SOUND_PauseOut:
				SoundBank.PlayCue("pause_out");
				break;

				case SoundID.SOUND_GameOver:
				SoundBank.PlayCue("gameover_fail1");
				break;

				case SoundID.SOUND_Victory:
				SoundBank.PlayCue("gameover_win1");
				break;

				case SoundID.SOUND_LevelTransition:
				SoundBank.PlayCue("level_intro1");
				break;

				case SoundID.SOUND_LevelComplete:
				SoundBank.PlayCue("gameover_win2");
				break;
			

				case SoundID.SOUND_WeaponPickup:
				SoundBank.PlayCue("weaponpick1");
				break;

				case SoundID.SOUND_LifePickup:
				SoundBank.PlayCue("extralife_pick1");
				break;

				case SoundID.SOUND_HealthPickup:
				SoundBank.PlayCue("healthpick1");
				break;

				case SoundID.SOUND_ShieldPickup:
				SoundBank.PlayCue("shieldpick2");
				break;

				case SoundID.SOUND_BombPickup:
				SoundBank.PlayCue("bombpick1");
				break;
				

				case SoundID.SOUND_Explosion1:
				SoundBank.PlayCue("explosion1");
				break;

				case SoundID.SOUND_Explosion2:
				SoundBank.PlayCue("explosion2");
				break;

				case SoundID.SOUND_MissileExplosion:
				SoundBank.PlayCue("explosion2");
				break;

				case SoundID.SOUND_BossExplosion1:
				SoundBank.PlayCue("bossexplosion1");
				break;

				case SoundID.SOUND_BossExplosion2:
				SoundBank.PlayCue("bossexplosion2");
				break;

				case SoundID.SOUND_BossExplosion3:
				SoundBank.PlayCue("bossexplosion3");
				break;

				case SoundID.SOUND_BombExplosion:
				SoundBank.PlayCue("bomb1");
				break;


				case SoundID.SOUND_ShieldHit:
				SoundBank.PlayCue("shielddamage1");
				break;

				case SoundID.SOUND_Damage1:
				SoundBank.PlayCue("damage1");
				break;

				case SoundID.SOUND_Damage2:
				SoundBank.PlayCue("damage2");
				break;

				case SoundID.SOUND_Damage3:
				SoundBank.PlayCue("damage3");
				break;

				case SoundID.SOUND_Damage4:
				SoundBank.PlayCue("damage4");
				break;


				case SoundID.SOUND_BossDamage1:
				SoundBank.PlayCue("bossdamage1");
				break;

				case SoundID.SOUND_BossDamage2:
				SoundBank.PlayCue("bossdamage2");
				break;

				case SoundID.SOUND_BossDamage3:
				SoundBank.PlayCue("bossdamage3");
				break;

				case SoundID.SOUND_BossDamage4:
				SoundBank.PlayCue("bossdamage3");
				break;

				case SoundID.SOUND_BossDamage5:
				SoundBank.PlayCue("bossdamage5");
				break;


				case SoundID.SOUND_EnemyStraightShot:
				SoundBank.PlayCue("enemylaser1");
				break;

				case SoundID.SOUND_StraightShot_Level1:
				SoundBank.PlayCue("laser1_0");
				break;

				case SoundID.SOUND_StraightShot_Level2:
				SoundBank.PlayCue("laser1_1");
				break;

				case SoundID.SOUND_StraightShot_Level3:
				SoundBank.PlayCue("laser1_2");
				break;

				case SoundID.SOUND_StraightShot_Level4:
				SoundBank.PlayCue("laser1_3");
				break;


				case SoundID.SOUND_SpreadShot_Level1:
				SoundBank.PlayCue("laser2");
				break;

				case SoundID.SOUND_SpreadShot_Level2:
				SoundBank.PlayCue("laser2");
				break;

				case SoundID.SOUND_SpreadShot_Level3:
				SoundBank.PlayCue("laser2");
				break;

				case SoundID.SOUND_SpreadShot_Level4:
				SoundBank.PlayCue("laser2");
				break;


				case SoundID.SOUND_TrackShot_Level1:
				SoundBank.PlayCue("laser3_0");
				break;

				case SoundID.SOUND_TrackShot_Level2:
				SoundBank.PlayCue("laser3_1");
				break;

				case SoundID.SOUND_TrackShot_Level3:
				SoundBank.PlayCue("laser3_2");
				break;

				case SoundID.SOUND_TrackShot_Level4:
				SoundBank.PlayCue("laser3_2");
				break;


				case SoundID.SOUND_RTShot_Level1:
				SoundBank.PlayCue("laser4_0");
				break;

				case SoundID.SOUND_RTShot_Level2:
				SoundBank.PlayCue("laser4_1");
				break;

				case SoundID.SOUND_RTShot_Level3:
				SoundBank.PlayCue("laser4_2");
				break;

				case SoundID.SOUND_RTShot_Level4:
				SoundBank.PlayCue("laser4_3");
				break;

				case SoundID.SOUND_ReticulePing1:
				SoundBank.PlayCue("homing2");
				break;

				// Here ReticuleLock plays homing3, whereas GetCue returns hominglock1 for the same
				// ID.
				case SoundID.SOUND_ReticuleLock:
				SoundBank.PlayCue("homing3");
				break;


				case SoundID.SOUND_BossIntro:
				SoundBank.PlayCue("boss_intro1");
				break;
			}
		}

        /// <summary>
        /// ID must be one that GetCue maps; for any other ID GetCue returns null. The returned cue
        /// is tracked, so the music pauses with the game.
        /// </summary>
        public void StartLevelMusic(SoundID ID)
        {
            MusicTrack = GetCue(ID);
            MusicTrack.Play();
        }

        public void StopLevelMusic()
        {
            // MusicTrack keeps its reference after stopping; the null check only covers the case
            // where no track was ever started.
            if (MusicTrack != null)
            {
                StopCue(MusicTrack);
            }
        }
	}
}
