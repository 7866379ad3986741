/*
 * Owns the list of game objects and runs their per-frame update, collision tests, removal and
 * drawing. Update does nothing while the game is paused or over. Each object not flagged for
 * destruction is updated and collision-tested, and flagged objects get OnDestroy and are removed
 * in the same pass. Draw renders opaque objects first, then alpha objects additively in height
 * order. Initialize creates the lists and must run before anything else.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData.Managers
{
	public class ObjectManager
	{
		const int MAX_OBJECTS = 1000;
		List<GameObject> ObjectList;
		List<GameObject> AlphaRenderList;

		public void Update(GameTime gameTime)
		{
			if (GlobalManagers.GameManager.IsPaused() == false &&
				GlobalManagers.GameManager.IsGameOver() == false)
			{
				// Count is read on every pass, so objects spawned during this loop are appended
				// and updated in the same frame.
				for (int i = 0; i < ObjectList.Count; ++i)
				{
					if (ObjectList[i].bDestroy == false)
					{
						ObjectList[i].Update(gameTime);

						if (ObjectList[i].bDoCollision)
						{
							TestForCollision(ObjectList[i]);
						}
					}

					// Game over takes the player out of the list during a collision, so the list can
					// have become shorter than i.
					if (i >= ObjectList.Count)
					{
						break;
					}

					// An object flagged by its own update or by a collision is removed in the same
					// frame it was flagged.
					if (ObjectList[i].bDestroy == true)
					{
						ObjectList[i].OnDestroy();
						// Removing at i shifts the next object into slot i; stepping i back
						// keeps the loop's ++i from skipping it this frame.
						ObjectList.RemoveAt(i);
						--i;
					}
				}
			}
		}

		public void Draw()
		{
			SetupForRender();
			
			for (int i = 0; i < ObjectList.Count; ++i)
			{
				if (ObjectList[i].bRenderInAlpha == false)
				{
					ObjectList[i].Draw();
				}
			}

			// Alpha objects are drawn last so additive blending adds onto the finished opaque
			// scene, with the depth state still at its default.
			SetupForAlphaRender();
			RenderAlphaObjects();
		}

		void SetupForRender()
		{
			GlobalManagers.Graphics.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

			GlobalManagers.Graphics.GraphicsDevice.BlendState = BlendState.Opaque;

			GlobalManagers.Graphics.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
		}

		void SetupForAlphaRender()
		{
			// Alpha objects add onto what is drawn (One/One/Add in the original render states).
			GlobalManagers.Graphics.GraphicsDevice.BlendState = BlendState.Additive;
		}

		void RenderAlphaObjects()
		{
			SortAlphaObjects();

			for (int i = 0; i < AlphaRenderList.Count; ++i)
			{
				AlphaRenderList[i].Draw();
			}
		}

		void SortAlphaObjects()
		{
			// Reset Render list
			AlphaRenderList.Clear();

			// Sort Objects back to front
			for (int a = 0; a < ObjectList.Count; ++a)
			{
				if (ObjectList[a].bRenderInAlpha == true)
				{
					bool bAdded = false;
					// This is an insertion sort on Position.Y, lowest first, and it is stable: Y
					// values 5, 2, 5 come out as 2, then the first 5, then the second.
					float Key = ObjectList[a].Position.Y;

					for (int j = 0; j < AlphaRenderList.Count; ++j)
					{
						float L_Key = AlphaRenderList[j].Position.Y;
						if (Key < L_Key)
						{
							AlphaRenderList.Insert(j, ObjectList[a]);
							bAdded = true;
							break;
						}
					}

					if (bAdded == false)
						AlphaRenderList.Add(ObjectList[a]);
				}
			}
		}

		public void Initialize()
		{
			ObjectList = new List<GameObject>();
			AlphaRenderList = new List<GameObject>();
		}

		public void LoadContent()
		{
			for (int i = 0; i < ObjectList.Count; ++i)
			{
				ObjectList[i].LoadContent();
			}
		}

		public GameObject Spawn(Type SpawnClass, Vector3 SpawnLocation)
		{
			// Activator needs a public parameterless constructor; position is set before PostInit,
			// and the object joins the list only after both.
			GameObject NewObject = (GameObject)Activator.CreateInstance(SpawnClass);
			NewObject.SetPosition(SpawnLocation);
			NewObject.PostInit();

			ObjectList.Add(NewObject);

			return NewObject;
		}

		public void AddObject(GameObject ObjectToAdd)
		{
			ObjectList.Add(ObjectToAdd);
		}

		public void RemoveObject(GameObject ObjectToRemove)
		{
			ObjectList.Remove(ObjectToRemove);
		}

		/// <summary>
		/// Only Object is told of a hit; the other object hears of it on its own turn. Only
		/// Object's sphere is moved to its position, so each other object is tested at the sphere
		/// center it last had.
		/// </summary>
		void TestForCollision(GameObject Object)
		{
			for (int i = 0; i < ObjectList.Count; ++i)
			{
				GameObject OtherObject = ObjectList[i];
				if ((Object != OtherObject) && (OtherObject.bDoCollision == true))
				{
					// First move our test sphere into position
					Object.CollisionSphere.Center = Object.Position;

					if (Object.CollisionSphere.Intersects(OtherObject.CollisionSphere))
					{
						// Notify the object that it has collided
						Object.OnCollision(OtherObject);
					}
				}
			}
		}

		public void GetObjectsByClass(Type TypeClass, out List<GameObject> FoundObjects)
		{
			FoundObjects = new List<GameObject>();
			for (int i = 0; i < ObjectList.Count; ++i)
			{
				if (ObjectList[i].GetType() == TypeClass ||
					ObjectList[i].GetType().IsSubclassOf(TypeClass))
				{
					FoundObjects.Add(ObjectList[i]);
				}
			}
		}

		public void GetObjectsInRadius(Type TypeClass, Vector3 TestPos, float Radius, out List<GameObject> FoundObjects)
		{
			BoundingSphere TestSphere = new BoundingSphere(TestPos, Radius);

			FoundObjects = new List<GameObject>();
			for (int i = 0; i < ObjectList.Count; ++i)
			{
				// Unlike GetObjectsByClass, this skips objects whose type is exactly TypeClass.
				// Spheres are tested at their stored centers.
				if (ObjectList[i].GetType().IsSubclassOf(TypeClass))
				{
					if (ObjectList[i].CollisionSphere.Intersects(TestSphere))
					{
						if (ObjectList[i].bDestroy == false)
						{
							FoundObjects.Add(ObjectList[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Objects are dropped without calling OnDestroy.
		/// </summary>
		public void Shutdown()
		{
			ObjectList.Clear();
			AlphaRenderList.Clear();
		}
	}
}
