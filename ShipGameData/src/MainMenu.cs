/*
 * Builds the main menu and a high-score screen out of UIObjects registered with the global UI
 * manager, and drives both from controller input. MainMenu keeps a highlighted option. Update
 * follows that option by reparenting a selector element, and MoveHighlight, HighlightSelected and
 * ButtonPressed change it. The level list reuses the same screen slots, swapping which items are
 * visible through their alpha. Choosing high scores, controls or credits makes a sub-screen the
 * ActiveScreen. While a sub-screen is active, the menu's own updates and highlight moves stop, and
 * A/B presses go to that screen until it calls BackToMainMenu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ShipGameData
{
	/// <summary>
	/// Root menu element and full-screen background; it owns every child UIObject it creates and
	/// removes them all in OnRemove.
	/// </summary>
	public class MainMenu : UIObject
	{
		//##################################################
		//Constants
		//All sizes/positions based on the orthogonal, _Width-by-_HEight Screen, values.
		//___POS values are TOP-LEFT based, the __HALF_SIZE values represent the distance from a center point
		private				Vector2	StartingPosition			= new Vector2(0.0f,  0.0f);
		/// <summary>
		/// Percent of the screen, so the menu background covers the whole screen.
		/// </summary>
		private				Vector2	StartingSize				= new Vector2(1f, 1f);

		private				Vector2 GAME_TITLE_SIZE				= new Vector2(850,300);
		/// <summary>
		/// Positions are screen percentages while sizes are pixel counts, matching the
		/// SetPositionByPercent and SetSizeByPixels calls they feed.
		/// </summary>
		private				Vector2 GAME_TITLE_POS				= new Vector2(0.15f,0.11f);

		private				Vector2	SHIP_POS					= new Vector2(0.45f,0.27f);
		private				Vector2 SHIP_SIZE					= new Vector2(475,475);
		private				Vector2 BY_TEXT_POS					= new Vector2(0.6f, 0.85f);

		private				Vector2 MM_OPTION_SIZE				= new Vector2(180,63);
		private	const		float	MM_OPTION_SPACING			= .08f;
		/// <summary>
		/// The five option rows step down by the same 0.08 fraction: 0.50, 0.58, 0.66, 0.74, 0.82.
		/// </summary>
		private				Vector2 StartTextPos				= new Vector2(0.25f,0.50f);
		private				Vector2 HighScoreTextPos			= new Vector2(0.25f,0.58f);
		private				Vector2 ControlsTextPos				= new Vector2(0.25f,0.66f);
		private				Vector2 CreditsTextPos				= new Vector2(0.25f,0.74f);
		private				Vector2 ExitTextPos					= new Vector2(0.25f,0.82f);
		/// <summary>
		/// Minimum milliseconds between two highlight moves, checked against
		/// ElapsedTimeSinceLastMove in MoveHighlight.
		/// </summary>
		public	const		int		BUTTON_MOVE_TIME			= 450;

		//##################################################
		//Variables
		private				UIObject GameTitle;
		private				UIObject Ship;
		private				UIObject StartGame;
		private				UIObject HighScores;
		private				UIObject Control;
		private				UIObject Credits;
		private				UIObject Exit;
		/// <summary>
		/// Each level slot sits at the same position as one main option and starts with alpha 0, so
		/// the two sets are swapped by toggling visibility rather than by moving anything.
		/// </summary>
		private				UIObject Level1;
		private				UIObject Level2;
		private				UIObject Level3;
		private				UIObject Level4;
		/// <summary>
		/// Highlight frame that is re-attached to whichever option is highlighted.
		/// </summary>
		private				UIObject Selector;
		private				UIObject ByText;

		private				MenuSelections	HighlightedOption;
		/// <summary>
		/// Grows every Update while the menu is active, and is reset to 0 whenever MoveHighlight
		/// passes the throttle.
		/// </summary>
		private				int				ElapsedTimeSinceLastMove;

		/// <summary>
		/// Whichever element currently receives input; it is the menu itself or one of the
		/// sub-screens.
		/// </summary>
		private				UIObject		ActiveScreen;
		/// <summary>
		/// True while the level list is shown, which changes the bounds MoveHighlight uses.
		/// </summary>
		private				bool			bShowLevels;
		/// <summary>
		/// Highest level reached, read from the stored scores; it limits how far down the level
		/// list the highlight can go.
		/// </summary>
		private				int				HighestVisibleLevel;

		/// <summary>
		/// The order matters because MoveHighlight steps with ++ and -- and bounds by comparison.
		/// Main options are 0 to 4 and levels are 5 to 8, so the two lists never overlap.
		/// </summary>
		private enum MenuSelections
		{
			/// <summary>
			/// Shares the value 0 with SELECTION_StartGame, so switch cases on SELECTION_FIRST also
			/// cover Start.
			/// </summary>
			SELECTION_FIRST = 0,
			SELECTION_StartGame = 0,
			SELECTION_HighScores = 1,
			SELECTION_Controls,
			SELECTION_Credits,
			SELECTION_Exit,
			SELECTION_Level1,
			SELECTION_Level2,
			SELECTION_Level3,
			SELECTION_Level4,
			SELECTION_MAX
		}

		//##################################################
		//Functions

		public MainMenu()
		{
			bShowLevels			= false;
			// The menu starts as its own active screen, so it handles input immediately.
			ActiveScreen		= this;

			HighlightedOption	= MenuSelections.SELECTION_FIRST;

			TextureID = TextureType.TEXTURE_MM_Background;

			SetPositionByPercent(StartingPosition);
			SetSizeByPercent(StartingSize.X,  StartingSize.Y);

			//add ourselves
			GlobalManagers.UIManager.AddUIObject(this);

			// The selector gets only a size here; its placement comes from its parent, set each
			// Update.
			Selector = new UIObject();
			Selector.TextureID = TextureType.TEXTURE_OptionSelector;
			Selector.SetSizeByPixels((int)MM_OPTION_SIZE.X,  (int)MM_OPTION_SIZE.Y);
			GlobalManagers.UIManager.AddUIObject(Selector);

			//options
			StartGame = new UIObject();
			StartGame.SetPositionByPercent(StartTextPos);
			StartGame.SetSizeByPixels( (int)MM_OPTION_SIZE.X, (int)MM_OPTION_SIZE.Y );
			StartGame.TextureID = TextureType.TEXTURE_TEXT_Start;
			GlobalManagers.UIManager.AddUIObject(StartGame);

			Level1 = new UIObject();
			Level1.SetPositionByPercent(StartTextPos);
			Level1.SetSizeByPixels( (int)MM_OPTION_SIZE.X, (int)MM_OPTION_SIZE.Y );
			Level1.TextureID = TextureType.TEXTURE_TEXT_Level1;
			// Alpha 0 hides the level entry until SetupForLevelSelection raises it to 255.
			Level1.RenderColor.A = 0;
			GlobalManagers.UIManager.AddUIObject(Level1);

			//Add other menu options
			HighScores = new UIObject();
			HighScores.SetPositionByPercent(HighScoreTextPos);
			HighScores.SetSizeByPixels( (int)MM_OPTION_SIZE.X, (int)MM_OPTION_SIZE.Y );
			HighScores.TextureID = TextureType.TEXTURE_TEXT_HighScores;
			GlobalManagers.UIManager.AddUIObject(HighScores);

			Level2 = new UIObject();
			Level2.SetPositionByPercent(HighScoreTextPos);
			Level2.SetSizeByPixels( (int)MM_OPTION_SIZE.X, (int)MM_OPTION_SIZE.Y );
			Level2.TextureID = TextureType.TEXTURE_TEXT_Level2;
			Level2.RenderColor.A = 0;
			GlobalManagers.UIManager.AddUIObject(Level2);

			Control = new UIObject();
			Control.SetPositionByPercent(ControlsTextPos);
			Control.SetSizeByPixels( (int)MM_OPTION_SIZE.X, (int)MM_OPTION_SIZE.Y );
			Control.TextureID = TextureType.TEXTURE_TEXT_Controls;
			GlobalManagers.UIManager.AddUIObject(Control);

			Level3 = new UIObject();
			Level3.SetPositionByPercent(ControlsTextPos);
			Level3.SetSizeByPixels( (int)MM_OPTION_SIZE.X, (int)MM_OPTION_SIZE.Y );
			Level3.TextureID = TextureType.TEXTURE_TEXT_Level3;
			Level3.RenderColor.A = 0;
			GlobalManagers.UIManager.AddUIObject(Level3);

			Credits = new UIObject();
			Credits.SetPositionByPercent(CreditsTextPos);
			Credits.SetSizeByPixels( (int)MM_OPTION_SIZE.X, (int)MM_OPTION_SIZE.Y );
			Credits.TextureID = TextureType.TEXTURE_TEXT_Credits;
			GlobalManagers.UIManager.AddUIObject(Credits);

			Level4 = new UIObject();
			Level4.SetPositionByPercent(CreditsTextPos);
			Level4.SetSizeByPixels( (int)MM_OPTION_SIZE.X, (int)MM_OPTION_SIZE.Y );
			Level4.TextureID = TextureType.TEXTURE_TEXT_Level4;
			Level4.RenderColor.A = 0;
			GlobalManagers.UIManager.AddUIObject(Level4);

			Exit = new UIObject();
			Exit.SetPositionByPercent(ExitTextPos);
			Exit.SetSizeByPixels( (int)MM_OPTION_SIZE.X, (int)MM_OPTION_SIZE.Y );
			Exit.TextureID = TextureType.TEXTURE_TEXT_Exit;
			GlobalManagers.UIManager.AddUIObject(Exit);

			//Add game title and misc elements
			GameTitle = new UIObject();
			GameTitle.SetPositionByPercent(GAME_TITLE_POS);
			GameTitle.SetSizeByPixels((int)GAME_TITLE_SIZE.X, (int)GAME_TITLE_SIZE.Y);
			GameTitle.TextureID = TextureType.TEXTURE_MM_GameTitle;
			GlobalManagers.UIManager.AddUIObject(GameTitle);

			Ship = new UIObject();
			Ship.SetPositionByPercent(SHIP_POS);
			Ship.SetSizeByPixels((int)SHIP_SIZE.X, (int)SHIP_SIZE.Y);
			Ship.TextureID = TextureType.TEXTURE_MM_Ship;
			GlobalManagers.UIManager.AddUIObject(Ship);

			ByText = new UIObject();
			ByText.SetPositionByPercent(BY_TEXT_POS);
			ByText.Text = "A game by a couple of dudes and a chick";
			ByText.RenderColor = Color.Black;
			ByText.TextScale = new Vector2(0.4f, 0.45f);
			GlobalManagers.UIManager.AddUIObject(ByText);

			//load music
			GlobalManagers.SoundManager.StartLevelMusic(SoundID.SOUND_Track3_MainMenu);
		}

		public override void OnRemove()
		{
			// Unregisters every child that the constructor added, then stops the menu music.
			base.OnRemove();
	
			GlobalManagers.UIManager.RemoveUIObject(StartGame);
			GlobalManagers.UIManager.RemoveUIObject(HighScores);
			GlobalManagers.UIManager.RemoveUIObject(Control);
			GlobalManagers.UIManager.RemoveUIObject(Selector);
			GlobalManagers.UIManager.RemoveUIObject(GameTitle);
			GlobalManagers.UIManager.RemoveUIObject(Ship);
			GlobalManagers.UIManager.RemoveUIObject(ByText);
			GlobalManagers.UIManager.RemoveUIObject(Exit);
			GlobalManagers.UIManager.RemoveUIObject(Credits);
			GlobalManagers.UIManager.RemoveUIObject(Level1);
			GlobalManagers.UIManager.RemoveUIObject(Level2);
			GlobalManagers.UIManager.RemoveUIObject(Level3);
			GlobalManagers.UIManager.RemoveUIObject(Level4);
			
			GlobalManagers.SoundManager.StopLevelMusic();
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			// While a sub-screen is active, the selector is left where it was and no time is
			// accumulated for highlight throttling.
			if(ActiveScreen != this)
				return;

			ElapsedTimeSinceLastMove += gameTime.ElapsedGameTime.Milliseconds;

			// Re-attaches the selector to the highlighted option on every frame, so any change to
			// HighlightedOption shows up on the next Update.
			switch(HighlightedOption)
			{
				case MenuSelections.SELECTION_FIRST:
					Selector.Parent = StartGame;
					break;
		
				case MenuSelections.SELECTION_HighScores:
					Selector.Parent = HighScores;
					break;

				case MenuSelections.SELECTION_Controls:
					Selector.Parent = Control;
					break;

				case MenuSelections.SELECTION_Credits:
					Selector.Parent = Credits;
					break;

				case MenuSelections.SELECTION_Exit:
					Selector.Parent = Exit;
					break;

				case MenuSelections.SELECTION_Level1:
					Selector.Parent = Level1;
					break;

				case MenuSelections.SELECTION_Level2:
					Selector.Parent = Level2;
					break;
	
				case MenuSelections.SELECTION_Level3:
					Selector.Parent = Level3;
					break;

				case MenuSelections.SELECTION_Level4:
					Selector.Parent = Level4;
					break;
			}
			// Re-applies a zero-percent position after reparenting on each frame.
			Selector.SetPositionByPercent(Vector2.Zero);
		}

		/// <summary>
		/// Moves the highlight one step up or down within the current list (main options or
		/// unlocked levels), throttled by BUTTON_MOVE_TIME.
		/// </summary>
		public void MoveHighlight(bool bUp)
		{
			//if any other screen is active, we cant move highlights
			if(ActiveScreen != this)
				return;

			//limit how often we can change the selection
			if(ElapsedTimeSinceLastMove < BUTTON_MOVE_TIME)
				return;
			// The timer resets even when the highlight is already at an end and cannot move, so a
			// blocked press also starts a new wait.
			ElapsedTimeSinceLastMove = 0;

			if(bUp)
			{
				if(bShowLevels)
				{
					// In the level list, moving up stops at Level1 and never crosses into the
					// hidden main options.
					if( HighlightedOption > MenuSelections.SELECTION_Level1)
					{
						HighlightedOption--;
						GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_HighlightMoved);
						return;
					}
				}
				else if(HighlightedOption > MenuSelections.SELECTION_FIRST)
				{
					HighlightedOption--;
					GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_HighlightMoved);
					return;
				}
			}
			else
			{
				if(bShowLevels)
				{
					// The lower bound is the last unlocked level. With HighestVisibleLevel = 2 the
					// limit is Level1 + 1 = Level2, so the highlight can move from Level1 to
					// Level2 but no further; with 1 or less it cannot move down at all.
					if(HighlightedOption < MenuSelections.SELECTION_Level4 &&
						HighlightedOption < MenuSelections.SELECTION_Level1 + (HighestVisibleLevel - 1))
					{
						HighlightedOption++;
						GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_HighlightMoved);
						return;
					}
				}
				else if(HighlightedOption < MenuSelections.SELECTION_Exit)
				{
					HighlightedOption++;
					GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_HighlightMoved);
					return;
				}
			}
		}

		/// <summary>
		/// Acts on the highlighted option: first it picks a sound by list, then it performs the
		/// option's action.
		/// </summary>
		public void HighlightSelected()
		{
			//if any other screen is active, we cant move highlights
			if(ActiveScreen != this)
				return;

			//start Casing between different sound effects
			switch(HighlightedOption)
			{
				// All main-list options share the button-press sound; level choices use the level
				// transition sound.
				case MenuSelections.SELECTION_FIRST:
				case MenuSelections.SELECTION_HighScores:
				case MenuSelections.SELECTION_Controls:
				case MenuSelections.SELECTION_Credits:
				case MenuSelections.SELECTION_Exit:
					GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_ButtonPressed);
					break;

				case MenuSelections.SELECTION_Level1:
				case MenuSelections.SELECTION_Level2:
				case MenuSelections.SELECTION_Level3:
				case MenuSelections.SELECTION_Level4:
					GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_LevelTransition);
					break;
			}

			//Start casing again to make things happen on each selection
			switch(HighlightedOption)
			{
				// Start does not begin a game directly; it switches the menu into level selection.
				case MenuSelections.SELECTION_FIRST:
				{
					//swap options out of view and bring in the levels
					SetupForLevelSelection();
				}
				break;

				case MenuSelections.SELECTION_HighScores:
				{
					// Once a sub-screen becomes ActiveScreen, the menu's Update and MoveHighlight
					// return early until BackToMainMenu restores it.
					HighScoresScreen = new HighScoreScreen();
					ActiveScreen = HighScoresScreen;
				}
				break;
		
		
				case MenuSelections.SELECTION_Controls:
				{
					ControlScreen = new ControlScreen();
					ActiveScreen = ControlScreen;
				}
				break;

				case MenuSelections.SELECTION_Credits:
				{
					CreditsScreen = new CreditsScreen();
					ActiveScreen = CreditsScreen;
				}
				break;
		
				case MenuSelections.SELECTION_Exit:
				{
					// The menu only raises the shutdown flag; acting on it is left to the input
					// manager.
					GlobalManagers.InputManager.bShutdownRequested = true;
				}
				break;

				case MenuSelections.SELECTION_Level1:
				{
					// Each level option passes its level name as a string to the game manager.
					GlobalManagers.GameManager.StartLevel("Level1");
				}
				break;

				case MenuSelections.SELECTION_Level2:
				{
					GlobalManagers.GameManager.StartLevel("Level2");
				}
				break;

				case MenuSelections.SELECTION_Level3:
				{
					GlobalManagers.GameManager.StartLevel("Level3");
				}
				break;

				case MenuSelections.SELECTION_Level4:
				{
					GlobalManagers.GameManager.StartLevel("Level4");
				}
				break;
			}
		}

		/// <summary>
		/// 999 is already at least BUTTON_MOVE_TIME (450), so the next MoveHighlight call passes
		/// the throttle at once.
		/// </summary>
		public void StickStill()
		{
			//let the highlight move right away next time
			ElapsedTimeSinceLastMove = 999;
		}

		//sub screen references:
		private		ControlScreen	ControlScreen;
		private		HighScoreScreen	HighScoresScreen;
		private		CreditsScreen	CreditsScreen;

		/// <summary>
		/// Called by a sub-screen after it removes itself; it gives input back to the menu.
		/// </summary>
		public void BackToMainMenu()
		{
			ControlScreen = null;
			HighScoresScreen = null;
			ActiveScreen = this;
		}

		public void ButtonPressed(Buttons Key)
		{
			// Only A and B are handled; every other button is ignored.
			switch( Key )
			{
				case Buttons.A:
				case Buttons.B:
				{
					if(ActiveScreen == this)
					{
						if(Key == Buttons.A)
						{
							HighlightSelected();
						}
						else if(Key == Buttons.B && bShowLevels)
						{
							// B acts on the menu only inside the level list, where it returns to
							// the main options; on the main list it does nothing.
							BackOutOfLevelSelection();
							GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_ButtonPressed);
						}
					}
					else if(ActiveScreen == HighScoresScreen)
					{
						// A sub-screen receives both A and B, and each of the screens shown here
						// closes on either.
						HighScoresScreen.ButtonPressed(Key);
					}
					else if(ActiveScreen == ControlScreen)
					{
						ControlScreen.ButtonPressed(Key);
					}
					else if(ActiveScreen == CreditsScreen)
					{
						CreditsScreen.ButtonPressed(Key);
					}
				}
				break;

				default:
					break;
			}
		}

		private void SetupForLevelSelection()
		{
			// Read each time the level list opens, so newly unlocked levels appear without
			// rebuilding the menu.
			HighestVisibleLevel = GlobalManagers.GameManager.Scores.GetHighestLevelAchieved();

			bShowLevels = true;
			StartGame.RenderColor.A		= 0;
			HighScores.RenderColor.A	= 0;
			Control.RenderColor.A		= 0;
			Credits.RenderColor.A		= 0;
			Exit.RenderColor.A			= 0;

			Level1.RenderColor.A		= 255;

			// Level1 is always shown, and level N appears when HighestVisibleLevel exceeds N-1.
			// For example, 3 reveals Levels 1 to 3 and leaves Level4 hidden.
			if(HighestVisibleLevel > 1)
				Level2.RenderColor.A	= 255;
			if(HighestVisibleLevel > 2)
				Level3.RenderColor.A	= 255;
			if(HighestVisibleLevel > 3)
				Level4.RenderColor.A	= 255;

			// Attached right away so the selector is correct before the next Update.
			Selector.Parent = Level1;

			HighlightedOption = MenuSelections.SELECTION_Level1;
		}

		private void BackOutOfLevelSelection()
		{
			// Reverses SetupForLevelSelection: hides all four level slots, shows the main options
			// and highlights Start again.
			Level1.RenderColor.A	= 0;
			Level2.RenderColor.A	= 0;
			Level3.RenderColor.A	= 0;
			Level4.RenderColor.A	= 0;

			bShowLevels = false;
			StartGame.RenderColor.A		= 255;
			HighScores.RenderColor.A	= 255;
			Control.RenderColor.A		= 255;
			Credits.RenderColor.A		= 255;
			Exit.RenderColor.A			= 255;

			Selector.Parent = StartGame;

			HighlightedOption = MenuSelections.SELECTION_FIRST;
		}
	}

	/// <summary>
	/// Full-screen high-score table with a single Exit option; it closes itself and returns control
	/// to the main menu on A or B.
	/// </summary>
	public class HighScoreScreen : UIObject
	{
		//Temp class for holding score values
		private class ScoreEntry
		{
			/// <summary>
			/// One table row made of three separate text elements (name, score, multiplier), each
			/// placed in its own column.
			/// </summary>
			public ScoreEntry()
			{
				PlayerName = new UIObject();
				Score = new UIObject();
				ModAchieved = new UIObject();
			}

			/// <summary>
			/// Each row's elements are registered and unregistered together, so a row is always
			/// shown or hidden as a whole.
			/// </summary>
			public void AddToUIManager()
			{
				GlobalManagers.UIManager.AddUIObject(PlayerName);
				GlobalManagers.UIManager.AddUIObject(Score);
				GlobalManagers.UIManager.AddUIObject(ModAchieved);
			}
			public void RemoveFromUIManager()
			{
				GlobalManagers.UIManager.RemoveUIObject(PlayerName);
				GlobalManagers.UIManager.RemoveUIObject(Score);
				GlobalManagers.UIManager.RemoveUIObject(ModAchieved);
			}

			public UIObject PlayerName;
			public UIObject Score;
			public UIObject ModAchieved;
		}

		UIObject Title;
		UIObject Exit;

		//Consts
		const		int		MAX_SCORES			= 5;
		/// <summary>
		/// Vertical gap between rows, as a fraction of the screen height.
		/// </summary>
		const		float	ENTRY_SPACING		= .10f;
		const		float	NAME_X				= .15f;
		const		float	SCORE_X				= .5f;
		const		float	MOD_X				= .70f;

		Color				TEXT_COLOR			= Color.Black;
		/// <summary>
		/// Top row of score data. The X is overwritten per column, so only the Y matters here.
		/// </summary>
		Vector2				FIRST_ENTRY_POS		= new Vector2(NAME_X, .40f);
		Vector2				ENTRY_TEXT_SCALE	= new Vector2(.5f, .5f);
		
		Vector2				TITLE_POS			= new Vector2(.4f, .11f);
		Vector2				TITLE_SIZE			= new Vector2(300, 100);

		Vector2				PAUSE_OPTION_SIZE	= new Vector2(175,60);
		Vector2				EXIT_POS			= new Vector2(.77f,.77f);

		//contains the score data for rendering
		List<ScoreEntry>	Scores				= new List<ScoreEntry>();
		/// <summary>
		/// Column heading row, placed one row spacing plus 0.01 above the first score.
		/// </summary>
		ScoreEntry			ScoreHeading		= new ScoreEntry();

		private UIObject Selector;

		public HighScoreScreen()
		{
			//Create BG
			TextureID = TextureType.TEXTURE_MM_Background;
			SetPositionByPercent(Vector2.Zero);
			SetSizeByPercent(1.0f, 1.0f);
	
			//add ourselves
			GlobalManagers.UIManager.AddUIObject(this);

			Title = new UIObject();
			Title.SetPositionByPercent(TITLE_POS);
			Title.SetSizeByPixels((int)TITLE_SIZE.X, (int)TITLE_SIZE.Y);
			Title.TextureID = TextureType.TEXTURE_TEXT_HighScores;
			GlobalManagers.UIManager.AddUIObject(Title);

			//Get the score screen up and running
			Vector2 Pos = FIRST_ENTRY_POS;

			//title line
			Pos.Y -= ENTRY_SPACING + .01f;
			// The heading lands at Y = 0.40 - (0.10 + 0.01) = 0.29, just above the first score row
			// at 0.40.
			Pos.X = NAME_X;
			ScoreHeading.PlayerName.SetPositionByPercent(Pos);
			ScoreHeading.PlayerName.Text = "NAME";
			ScoreHeading.PlayerName.RenderColor = TEXT_COLOR;
			ScoreHeading.PlayerName.TextScale = ENTRY_TEXT_SCALE;

			Pos.X = SCORE_X;
			ScoreHeading.Score.SetPositionByPercent(Pos);
			ScoreHeading.Score.Text = "SCORE";
			ScoreHeading.Score.RenderColor = TEXT_COLOR;
			ScoreHeading.Score.TextScale = ENTRY_TEXT_SCALE;

			Pos.X = MOD_X;
			ScoreHeading.ModAchieved.SetPositionByPercent(Pos);
			ScoreHeading.ModAchieved.Text = "MAX MULTIPLIER";
			ScoreHeading.ModAchieved.RenderColor = TEXT_COLOR;
			ScoreHeading.ModAchieved.TextScale = ENTRY_TEXT_SCALE;

			ScoreHeading.AddToUIManager();

			//init the selector controls
			Selector = new UIObject();
			Selector.TextureID = TextureType.TEXTURE_OptionSelector;
			Selector.SetSizeByPixels((int)PAUSE_OPTION_SIZE.X,  (int)PAUSE_OPTION_SIZE.Y);
			GlobalManagers.UIManager.AddUIObject(Selector);

			Exit = new UIObject();
			Exit.SetPositionByPercent(EXIT_POS);
			Exit.SetSizeByPixels( (int)PAUSE_OPTION_SIZE.X, (int)PAUSE_OPTION_SIZE.Y );
			Exit.TextureID = TextureType.TEXTURE_TEXT_Exit;
			GlobalManagers.UIManager.AddUIObject(Exit);

			// Exit is the only option, so the selector is attached once and never moves.
			Selector.Parent = Exit;

			// Rows are built from the scores stored at construction time and are not refreshed
			// while the screen is open.
			InitScoreEntries();
		}

		public override void OnRemove()
		{
			base.OnRemove();

			GlobalManagers.UIManager.RemoveUIObject(Title);
			GlobalManagers.UIManager.RemoveUIObject(Exit);
			GlobalManagers.UIManager.RemoveUIObject(Selector);

			//remove score entries
			ScoreHeading.RemoveFromUIManager();
			// Also removes each score row added by InitScoreEntries, alongside the heading and the
			// fixed elements.
			for(int s = 0; s < Scores.Count; s++)
			{
				Scores[s].RemoveFromUIManager();
			}
		}

		public void ButtonPressed(Buttons Key)
		{
			// Either A or B closes the screen: it unregisters itself and then returns input to the
			// main menu through BackToMainMenu.
			if(Key == Buttons.A || Key == Buttons.B)
			{
				//remove ourselves and re-activate the main menu
				GlobalManagers.UIManager.RemoveUIObject(this);

				GlobalManagers.GameManager.MainMenu.BackToMainMenu();
				GlobalManagers.SoundManager.PlaySound(SoundID.SOUND_MM_ButtonPressed);
			}
		}

		//This is executed once when the Screen is made
		public void InitScoreEntries()
		{
			for(int s = 0; s < MAX_SCORES; s++)
			{
				// Shows at most MAX_SCORES rows and stops early when fewer scores are stored; with
				// no scores only the heading appears.
				if(s >= GlobalManagers.GameManager.Scores.Scores.Count)
					return;

				ScoreEntry NewEntry = new ScoreEntry();

				//setup position for Name
				Vector2 Pos = FIRST_ENTRY_POS;
				// Row s sits at 0.40 + 0.10 * s, so the fifth row (s = 4) lands at Y = 0.80.
				Pos.Y += (ENTRY_SPACING * s);
				Pos.X = NAME_X;

				NewEntry.PlayerName.SetPositionByPercent(Pos);
				NewEntry.PlayerName.Text = GlobalManagers.GameManager.Scores.Scores[s].PlayerName;
				NewEntry.PlayerName.RenderColor = TEXT_COLOR;
				NewEntry.PlayerName.TextScale = ENTRY_TEXT_SCALE;

				Pos.X = SCORE_X;

				NewEntry.Score.SetPositionByPercent(Pos);
				NewEntry.Score.Text = GlobalManagers.GameManager.Scores.Scores[s].Score.ToString();
				NewEntry.Score.RenderColor = TEXT_COLOR;
				NewEntry.Score.TextScale = ENTRY_TEXT_SCALE;

				Pos.X = MOD_X;

				NewEntry.ModAchieved.SetPositionByPercent(Pos);
				NewEntry.ModAchieved.Text = GlobalManagers.GameManager.Scores.Scores[s].ModAchieved.ToString();
				NewEntry.ModAchieved.RenderColor = TEXT_COLOR;
				NewEntry.ModAchieved.TextScale = ENTRY_TEXT_SCALE;

				NewEntry.AddToUIManager();

				Scores.Add(NewEntry);
			}
		}
	}

}
