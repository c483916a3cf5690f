namespace Hydraulic_Empire
{
    /// <summary>
    /// Values of Globals.GameState. MainMenu sets 1, 6 and 7 by number; the screens return to the
    /// menu with 0.
    /// </summary>
    public enum GameStates
    {
        MainMenuState = 0,
        MainMenu = 0,
        GamePlayState = 1,
        OptionsState = 6,
        CreditsState = 7,
        HighScoreState = 8,
    }
}
