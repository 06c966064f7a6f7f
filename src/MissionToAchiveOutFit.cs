/// <summary>
/// What an outfit's unlock mission counts; None means the outfit has no mission.
/// </summary>
public enum MissionToAchiveOutFit { None, PlayGameNDays, ShootNArrow, HeadshotNTime, KillNEnemy, KillNBoss, EarnGold }
