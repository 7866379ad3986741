/*
 * Marks a point in the level that spawns one enemy once the top-center of the screen, mapped into
 * the world, comes within TriggerRadius of it. Update measures that distance and calls
 * OnPodTriggered. That method spawns the enemy chosen by EnemyAIType through ObjectManager.Spawn
 * and passes on the pod's settings: final-boss flag, travel point and exit choice, or side-to-side
 * origin and target. It then sets the disabled flag. Update does not read that flag, so its caller
 * has to skip disabled pods, or the pod spawns again on later frames in range.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ShipGameData
{
	public class SpawnPod
	{
		public int ExitPosDecision;
		public bool bIsFinalBoss;

		public Model Get_Model { get { return Model; } }
		Model Model;
		bool bDisabled;
		public bool IsDisabled { get { return bDisabled; } }

		public string Name = "Temp Name";
		public Vector3 Position = new Vector3(0, 0, 0);
		/// <summary>
		/// Distance is in world units; the test in Update is strict, so a distance of exactly 150
		/// does not trigger.
		/// </summary>
		public float TriggerRadius = 150.0f;
		public EnemyAIType EnemyAIType = EnemyAIType.ENEMY_AI_INVALID;

		public SpawnPod()
			:base()
		{
			// ModelManager must have loaded its content before a pod is built, or this stores
			// null.
			Model = GlobalManagers.ModelManager.GetModel(ModelType.MODEL_SpawnPod);
		}

		

		public void OnPodTriggered()
		{
			// The raise happens on every trigger and before the spawn, so the enemy appears at the
			// raised position.
			Position.Y += 1.0f; // Raise an inch or two to avoid z-sorting issues

			switch (EnemyAIType)
			{
				case EnemyAIType.ENEMY_AI_FlyBy:
					// Spawn builds an instance of exactly the type it is given, so each cast here
					// matches.
					EnemyShip FlyBy = GlobalManagers.ObjectManager.Spawn(typeof(Enemy_FlyBy), Position) as EnemyShip;
					FlyBy.bIsFinalBoss = bIsFinalBoss;
					break;
				case EnemyAIType.ENEMY_AI_FlyByType1:
					Enemy_FlyByToPoint FlyByType1 = GlobalManagers.ObjectManager.Spawn(typeof(Enemy_FlyByToPoint), Position) as Enemy_FlyByToPoint;
					FlyByType1.TravelPoint = 1;
					FlyByType1.ExitDecision = ExitPosDecision;
					break;
				case EnemyAIType.ENEMY_AI_FlyByType2:
					Enemy_FlyByToPoint FlyByType2 = GlobalManagers.ObjectManager.Spawn(typeof(Enemy_FlyByToPoint), Position) as Enemy_FlyByToPoint;
					FlyByType2.TravelPoint = 2;
					FlyByType2.ExitDecision = ExitPosDecision;
					break;
				case EnemyAIType.ENEMY_AI_FlyByType3:
					Enemy_FlyByToPoint FlyByType3 = GlobalManagers.ObjectManager.Spawn(typeof(Enemy_FlyByToPoint), Position) as Enemy_FlyByToPoint;
					FlyByType3.TravelPoint = 3;
					FlyByType3.ExitDecision = ExitPosDecision;
					break;
				case EnemyAIType.ENEMY_AI_Follow:
					// Nothing is passed on here; Enemy_Follow picks the player as its target in
					// its own Initialize.
					GlobalManagers.ObjectManager.Spawn(typeof(Enemy_Follow), Position);
					break;
				case EnemyAIType.ENEMY_AI_SideToSide:
					Enemy_SideToSide SideToSide = GlobalManagers.ObjectManager.Spawn(typeof(Enemy_SideToSide), Position) as Enemy_SideToSide;
					SideToSide.OriginX = Position.X;
					break;
				case EnemyAIType.ENEMY_AI_SideToSideWithTarget:
					Enemy_SideToSide SideToSideT = GlobalManagers.ObjectManager.Spawn(typeof(Enemy_SideToSide), Position) as Enemy_SideToSide;
					SideToSideT.OriginX = Position.X;
					SideToSideT.Target = GlobalManagers.GameManager.PlayerShip;
					break;
				case EnemyAIType.ENEMY_AI_Boss_360Shooter:
					EnemyBoss_360Shooter Boss360Shooter = GlobalManagers.ObjectManager.Spawn(typeof(EnemyBoss_360Shooter), Position) as EnemyBoss_360Shooter;
					Boss360Shooter.bIsFinalBoss = bIsFinalBoss;
					break;
				case EnemyAIType.ENEMY_AI_Boss_MissileShooter:
					EnemyBoss_MissileShooter BossMissileShooter = GlobalManagers.ObjectManager.Spawn(typeof(EnemyBoss_MissileShooter), Position) as EnemyBoss_MissileShooter;
					BossMissileShooter.bIsFinalBoss = bIsFinalBoss;
					break;
				case EnemyAIType.ENEMY_AI_Boss_HatchDoor:
					EnemyBoss_HatchDoor BossHatchDoor = GlobalManagers.ObjectManager.Spawn(typeof(EnemyBoss_HatchDoor), Position) as EnemyBoss_HatchDoor;
					BossHatchDoor.bIsFinalBoss = bIsFinalBoss;
					break;
				case EnemyAIType.ENEMY_AI_AdvancedFighter:
					Enemy_AdvancedFighter AdvancedFighter = GlobalManagers.ObjectManager.Spawn(typeof(Enemy_AdvancedFighter), Position) as Enemy_AdvancedFighter;
					AdvancedFighter.bIsFinalBoss = bIsFinalBoss;
					break;
				// ENEMY_AI_INVALID, the default, and any type not listed spawn nothing, but the
				// pod is still disabled.
				default:
					break;
			}

			bDisabled = true; // Pod is now disabled
		}

		public void Update(GameTime gameTime)
		{
			// The screen point is (viewport width / 2, 0), the top-center pixel; with a 1280-wide
			// viewport that is (640, 0).
			Vector3 ScreenPos = GlobalManagers.CameraManager.ScreenToWorldCoords(new Point((int)(GlobalManagers.CameraManager.ViewportRect.Width * 0.5f), 0));
			if (TriggerRadius > Vector3.Distance(this.Position, ScreenPos))
			{
				OnPodTriggered();
			}
		}
	}

}
