// This files contains all the enumerations use by the game


//
// Purpose: Used in the main game loop, dictates the current state of the game, decides what controls are valid
//          and what actions are legal.
//
public enum GameManagerStates
{
    MainMenu,
    Controls,
    Lobby,
    Game,
    PauseMenu
}

//
// Purpose: Used in the starting state machine in Game States, dictates the current state of the game
//          during the start phase
//
public enum StartGameState
{
    DisplayObjective,
    StartCountDown,
    Three,
    Two,
    One,
    Go,
    Done
}

/// <summary>
/// Set from a player's control scheme name; any scheme other than "Gamepad" maps to Keyboard.
/// </summary>
public enum ControllerType
{
    Gamepad,
    Keyboard
}

// These are different sound types to be tracked by the game audio controller
public enum GameSoundType
{
    Music,
    Ambient,
    Game
}
