/// <summary>
/// What a daily mission counts: each member is the name of a counter the game keeps in PlayerPrefs.
/// </summary>
public enum DailyMission
{
    ArrowShootedCount,
    HeadshotCount,
    EnemyCount,
    PlayModeCampainNTime,
    CountPassLevel,
    WinAbsoluteNTime,
    PlayMode2PlayerNTime,
    UseNHeal,
    UseNShield,
    ShareGameNTime,
    WatchAds,
    SumMoney
}
