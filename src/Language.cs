/// <summary>
/// The interface texts of one language.
/// </summary>
[System.Serializable]
public class Language
{
    public string level, best, left, right, visitUs, player, win, draw;
}
