/// <summary>
/// The top-level game screens; GAME_STATE_Invalid is -1, so GAME_STATE_MainMenu starts at 0.
/// </summary>
public enum GameState
{
    GAME_STATE_Invalid = -1,
    GAME_STATE_MainMenu,
    GAME_STATE_Game,
    GAME_STATE_Paused,
    GAME_STATE_GameOver,
    GAME_STATE_LevelComplete,
    GAME_STATE_Victory,
    GAME_STATE_MAX,
}
