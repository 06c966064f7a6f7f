/// <summary>
/// The kind of match being played: Endless is the campaign, PvP the two-player match.
/// </summary>
public enum Mode { Endless, PvP }
