/// <summary>
/// The run's phase. GameController starts in Menu, then sets Play, Pause or GameOver.
/// </summary>
public enum GameState
{
    Menu,
    Play,
    Pause,
    GameOver
}
