/*
 * Loads each 3D model once into an array indexed by ModelType, so other code shares one Model per
 * type. LoadContent walks the integers from zero up to MODEL_MAX and maps each value to an asset
 * path through a switch. GetModel returns the slot for a type and falls back to the space
 * environment model for values above MODEL_MAX. LoadContent has to run before GetModel; until then
 * every slot is null.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData.Managers
{
	public class ModelManager
	{
		/// <summary>
		/// MODEL_MAX sets the array size and acts as a count, not as a model with its own asset.
		/// </summary>
		Model[] ModelList = new Model[(int)ModelType.MODEL_MAX];

		public void LoadContent(ContentManager ContentManager)
		{
			// The loop covers every integer below MODEL_MAX, so each enum value in that range
			// needs a case below to get a model.
			for (int i = 0; i < (int)ModelType.MODEL_MAX; ++i)
			{
				switch ((ModelType)i)
				{
					case ModelType.MODEL_SpaceEnv:
						ModelList[i] = ContentManager.Load<Model>("Models\\Environment\\Space");
						break;
					case ModelType.MODEL_Clouds:
						ModelList[i] = ContentManager.Load<Model>("Models\\Environment\\Clouds");
						break;
					case ModelType.MODEL_PlayerShip:
						ModelList[i] = ContentManager.Load<Model>("Models\\Ships\\Player_Ship");
						break;
					case ModelType.MODEL_WaterGround:
						ModelList[i] = ContentManager.Load<Model>("Models\\Environment\\Water");
						break;
					case ModelType.MODEL_StraightBullet:
						ModelList[i] = ContentManager.Load<Model>("Models\\Projectiles\\Projectile_01");
						break;
					case ModelType.MODEL_TrackBullet:
						ModelList[i] = ContentManager.Load<Model>("Models\\Projectiles\\Projectile_02");
						break;
					case ModelType.MODEL_SpreadBullet:
						// MODEL_SpreadBullet loads asset Projectile_04 and MODEL_RTBullet loads
						// Projectile_03; enum order and asset numbers do not match one to one.
						ModelList[i] = ContentManager.Load<Model>("Models\\Projectiles\\Projectile_04");
						break;
					case ModelType.MODEL_EnemyBullet:
						ModelList[i] = ContentManager.Load<Model>("Models\\Projectiles\\EnemyProjectile");
						break;
					case ModelType.MODEL_Missile:
						ModelList[i] = ContentManager.Load<Model>("Models\\Projectiles\\Missile");
						break;
					case ModelType.MODEL_RTBullet:
						ModelList[i] = ContentManager.Load<Model>("Models\\Projectiles\\Projectile_03");
						break;
					case ModelType.MODEL_Shield:
						ModelList[i] = ContentManager.Load<Model>("Models\\Shield");
						break;
					case ModelType.MODEL_Powerup1:
						ModelList[i] = ContentManager.Load<Model>("Models\\Powerup");
						break;
					case ModelType.MODEL_FroggerShip:
						ModelList[i] = ContentManager.Load<Model>("Models\\Ships\\Fighter_02_Frogger");
						break;
					case ModelType.MODEL_MissileShip:
						ModelList[i] = ContentManager.Load<Model>("Models\\Ships\\Bomber_03_Missiles");
						break;
					case ModelType.MODEL_Chopper:
						ModelList[i] = ContentManager.Load<Model>("Models\\Ships\\Fighter_03_Chopper");
						break;
					case ModelType.MODEL_DoorHatchShip:
						ModelList[i] = ContentManager.Load<Model>("Models\\Ships\\Bomber_01_Bomber");
						break;
					case ModelType.MODEL_360GunShip:
						ModelList[i] = ContentManager.Load<Model>("Models\\Ships\\Bomber_02_RAILGUN");
						break;
					case ModelType.MODEL_AdvancedFighterShip:
						ModelList[i] = ContentManager.Load<Model>("Models\\Ships\\Fighter_01_Nessus");
						break;
					case ModelType.MODEL_RazorShip:
						ModelList[i] = ContentManager.Load<Model>("Models\\Ships\\Fighter_04_Razer");
						break;
					case ModelType.MODEL_Asteroid:
						ModelList[i] = ContentManager.Load<Model>("Models\\Environment\\Asteroid_01");
						break;
					case ModelType.MODEL_Planet:
						ModelList[i] = ContentManager.Load<Model>("Models\\Environment\\Planet_ZOH");
						break;
					case ModelType.MODEL_PlanetClouds:
						ModelList[i] = ContentManager.Load<Model>("Models\\Environment\\ZOH_Clouds");
						break;
					case ModelType.MODEL_GasClouds:
						ModelList[i] = ContentManager.Load<Model>("Models\\Environment\\Gas_Clouds");
						break;
					// A value with no case keeps a null slot, and GetModel returns null for it.
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Nothing is released here; the loaded models stay with the ContentManager that loaded
		/// them.
		/// </summary>
		public void UnloadContent()
		{

		}

		public Model GetModel(ModelType Type)
		{
			// For example, a value of MODEL_MAX + 1 returns the space model instead of reading
			// past the array.
			if ((int)Type > (int)ModelType.MODEL_MAX)
			{
				return ModelList[(int)ModelType.MODEL_SpaceEnv];
			}

			return ModelList[(int)Type];
		}
	}
}
