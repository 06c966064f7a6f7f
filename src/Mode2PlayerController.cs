/*
 * Counts down the two-player match once OnStartMode2Player has reset the clock. While the match is
 * flagged on and the game is running, each frame adds the frame time and shows the whole seconds
 * left, rounded up. At zero it clears the flag, marks the end, sets EndGame and calls UIManager
 * once.
 */
using UnityEngine;

/// <summary>
/// The clock of the two-player match: the match ends when timeMode2Player seconds have run.
/// </summary>
public class Mode2PlayerController : MonoBehaviour
{
    public void OnStartMode2Player()
    {
        GameController.instance.timePlayCurMode2Player = 0;
        GameController.instance.isEndMode2Player = false;
        UIManager.instance.SetTimeTxtMode2Player(GameController.instance.timeMode2Player);
    }

    void Update()
    {
        if (GameController.instance.isPlayMode2Player && GameController.instance.stateGame == StateGame.RunningGame)
        {
            GameController.instance.timePlayCurMode2Player += Time.deltaTime;
            // Rounding up keeps the display at 1 until the full time has run. With 60 seconds,
            // 59.2 seconds played shows 1, and 60 shows 0, which ends the match.
            int timeLeft = Mathf.Max(0, Mathf.CeilToInt(GameController.instance.timeMode2Player - GameController.instance.timePlayCurMode2Player));
            UIManager.instance.SetTimeTxtMode2Player(timeLeft);
            if (timeLeft == 0)
            {
                // The flags are cleared before OnEndGamePvP, so the check above fails on the next
                // frame and the end runs only once.
                GameController.instance.isPlayMode2Player = false;
                GameController.instance.isEndMode2Player = true;
                GameController.instance.stateGame = StateGame.EndGame;
                UIManager.instance.OnEndGamePvP();
            }
        }
    }
}
