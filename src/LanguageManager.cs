/*
 * Copies the interface texts of the chosen language into public fields that other scripts read.
 * SetLanguageTxt needs GameController.instance set, and its language index must be inside the
 * language list or the lookup throws. Awake keeps only the first instance, and a later copy never
 * becomes instance.
 */
using UnityEngine;

/// <summary>
/// Holds the interface texts of the current language (GameController.language: 0 English,
/// 1 Chinese, 2 German).
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance;

    public ScriptableObjectLanguage scriptableObjectLanguage;

    public string level, best, left, right, visitUs, player, win, draw;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void SetLanguageTxt()
    {
        Language language = scriptableObjectLanguage.listLanguages[GameController.instance.language];
        level = language.level;
        best = language.best;
        left = language.left;
        right = language.right;
        visitUs = language.visitUs;
        player = language.player;
        win = language.win;
        draw = language.draw;
    }
}
