/// <summary>
/// The way an archer faces and shoots.
/// </summary>
public enum DirectionFire { Left, Right }
