/// <summary>
/// The days of the week, in the order of System.DayOfWeek.
/// </summary>
public enum Day { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
