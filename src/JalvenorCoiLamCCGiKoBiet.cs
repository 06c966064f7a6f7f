using UnityEngine;

/// <summary>
/// Reports play events to the native debug log, the channel UIManager.yxlog uses.
/// </summary>
public class JalvenorCoiLamCCGiKoBiet : MonoBehaviour
{
    public static JalvenorCoiLamCCGiKoBiet instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void OnFireArrow(int count)
    {
        new AndroidJavaClass("com.eldario.infa.u2jgame").CallStatic("logDebug", "JalvenorCoiLamCCGiKoBiet", "OnFireArrow " + count);
    }

    public void OnStartShop()
    {
        new AndroidJavaClass("com.eldario.infa.u2jgame").CallStatic("logDebug", "JalvenorCoiLamCCGiKoBiet", "OnStartShop");
    }
}
