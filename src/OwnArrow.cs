/// <summary>
/// Which side shot an arrow.
/// </summary>
public enum OwnArrow { Player, Enemy }
