/// <summary>
/// Where the game is: on the menus, in a running match, or on an end screen.
/// </summary>
public enum StateGame { StartGame, RunningGame, EndGame }
