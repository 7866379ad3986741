/*
 * Holds one shared static instance of each game subsystem and drives them from the game loop. Init
 * sets a 1280x720 back buffer and builds the managers, LoadContent passes the content manager to
 * those that load assets and loads the model shader, and Update and Draw run each frame, choosing
 * what to advance or draw from GameManager.State. Init must run before LoadContent, Update or
 * Draw, since they all call into the instances it creates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using ShipGameData.Managers;

namespace ShipGameData
{
	public class GlobalManagers
	{
		public static Effect EnvironmentEffect;
		public static ObjectManager ObjectManager;
		public static GraphicsDeviceManager Graphics;
		public static CameraManager CameraManager;
		public static SoundManager SoundManager;
		public static ModelManager ModelManager;
		public static GameManager GameManager;
		public static InputManager InputManager;
		public static UIManager UIManager;
		public static TextureManager TextureManager;
		public static ParticleManager ParticleManager;
		public static ContentManager ContentManager;
		public static LightManager LightManager;

		public static void Init(Game theGame)
		{
            // Graphics is read before anything is created here, so it must already be assigned
            // when Init is called.
            Graphics.PreferredBackBufferWidth = 1280;
            Graphics.PreferredBackBufferHeight = 720;
            Graphics.ApplyChanges();

			SoundManager = new SoundManager();
			SoundManager.Initialize();

			CameraManager = new CameraManager();
			CameraManager.Initialize(Graphics.GraphicsDevice);
			
			ObjectManager = new ObjectManager();
			ObjectManager.Initialize();

			ParticleManager = new ParticleManager();
			ParticleManager.Initialize(Graphics.GraphicsDevice);
			
			UIManager = new UIManager();
			UIManager.Initialize(Graphics.GraphicsDevice);

			GameManager = new GameManager();
			GameManager.Initialize();
			LightManager = new LightManager();
			LightManager.Initialize();

			TextureManager = new TextureManager();

			ModelManager = new ModelManager();
			InputManager = new InputManager();
		}

		public static void LoadContent(ContentManager Content)
		{
			ContentManager = Content;

			ModelManager.LoadContent(Content);
			UIManager.LoadContent(Content);
			TextureManager.LoadContent(Content);
			ParticleManager.LoadContent(Content);
			ObjectManager.LoadContent();
			GameManager.LoadContent(Content);

			EnvironmentEffect = Content.Load<Effect>("Shaders\\ModelShader"); 
		}

		public static void Update(GameTime gameTime)
		{
			// Camera and objects advance only in the Game and Paused states; in MainMenu and any
			// state not listed, such as GameOver or Victory, they stay frozen.
			switch (GameManager.State)
			{
				case GameState.GAME_STATE_Game:
				case GameState.GAME_STATE_Paused:
				CameraManager.Update(gameTime);
				ObjectManager.Update(gameTime);
				break;

				case GameState.GAME_STATE_MainMenu:
				break;
			}

			// These subsystems update every frame whatever the state.
			InputManager.Update(gameTime);
			SoundManager.Update(gameTime);
			UIManager.Update(gameTime);
			ParticleManager.Update(gameTime);
			GameManager.Update(gameTime);
			LightManager.Update(gameTime);
		}

		public static void Draw(GameTime gameTime)
		{
			// Objects are still drawn in GameOver and Victory, although Update no longer moves
			// them there.
			switch (GameManager.State)
			{
				case GameState.GAME_STATE_Game:
				case GameState.GAME_STATE_Paused:
				case GameState.GAME_STATE_GameOver:
				case GameState.GAME_STATE_Victory:
				ObjectManager.Draw();
				break;

				case GameState.GAME_STATE_MainMenu:
				break;
			}

			// Particles and UI are drawn in every state, after the objects.
			ParticleManager.Draw(gameTime);
			UIManager.Draw(gameTime);
		}

		public static void Log(String Text)
		{
		}

		public static Vector3 X_AXIS = new Vector3(1, 0, 0);
		public static Vector3 Y_AXIS = new Vector3(0, 1, 0);
		public static Vector3 Z_AXIS = new Vector3(0, 0, 1);

		/// <summary>
		/// Single shared random generator, used for example by the smoke particles for their drift.
		/// </summary>
		public static Random RandClass = new Random();
		public static Color BufferColor = Color.Black;
	}
}
