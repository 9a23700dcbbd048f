/// <summary>
/// The screen flow that GameLogic runs through, from the start screen to the game.
/// </summary>
public enum GameState
{
    StartScreen,
    MainScreen,
    OpenScreen,
    Game
}
