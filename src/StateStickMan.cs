/// <summary>
/// The pose a stick man's animation is in.
/// </summary>
public enum StateStickMan { Idle, Shooting }
