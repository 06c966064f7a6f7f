/// <summary>
/// One timing entry of History.
/// </summary>
[System.Serializable]
public class ItemData
{
    public float time;
}
