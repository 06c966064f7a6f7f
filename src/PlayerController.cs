using System.Collections;
using UnityEngine;

/// <summary>
/// A human archer, player 1 or 2: press to start a draw, drag to aim and pull, release to fire.
/// Its first fatal hit ends its round.
/// </summary>
public class PlayerController : StickMan
{
    private bool isEndRound;

    public void Update()
    {
        if (GameController.instance.stateGame != StateGame.RunningGame || isFreeze)
        {
            return;
        }

        base.Update();

        if (isDie || !canFire)
        {
            return;
        }

        Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && IsOnOwnHalf())
        {
            isClick = true;
            bow.isInitial = false;
            bow.startPos = pointer;
            bow.drawingBow = true;
            stickManAnimation.stateStickMan = StateStickMan.Shooting;
            stickManAnimation.OnShooting();
        }
        else if (isClick && Input.GetMouseButton(0))
        {
            bow.ContinueBowDraw(pointer - bow.startPos, false);
        }
        else if (isClick && Input.GetMouseButtonUp(0))
        {
            bow.FireArrow(pointer - bow.startPos, false);
            // FireArrow clears canFire only when the arrow left; a draw too short to fire puts the
            // archer back to idle, as UIEffect.EndTutorial does.
            if (canFire)
            {
                isClick = false;
                bow.ClearHintFire();
                bow.SetBeginFire(false, false);
                stickManAnimation.stateStickMan = StateStickMan.Idle;
                stickManAnimation.OnIdle();
            }
        }
    }

    /// <summary>
    /// In the campaign the whole screen is the player's. In the two-player match each player takes
    /// presses on the half of the screen it stands on: Manager spawns player 1 left of x = 0 while
    /// control is 0 and right of it while control is 1, and player 2 on the other side.
    /// </summary>
    private bool IsOnOwnHalf()
    {
        if (GameController.instance.modePlay != Mode.PvP)
        {
            return true;
        }
        return (Input.mousePosition.x < Screen.width / 2f) == (transform.position.x < 0);
    }

    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
    {
        base.GetHit(damage, bodyPart, effectBody, effectHead, angle);
        CaculateBonus(bodyPart);
    }

    public override void GetBomb(float damage)
    {
        base.GetBomb(damage);
        CaculateBonus("Torso");
    }

    /// <summary>
    /// A player earns nothing for its own death; the first fatal hit starts the end of its round
    /// and later hits on the fallen body change nothing.
    /// </summary>
    public override void CaculateBonus(string bodyPart)
    {
        if (curHp <= 0 && !isEndRound)
        {
            isEndRound = true;
            Die();
        }
    }

    /// <summary>
    /// Two-player match: the other player scores at once, and a second later this player is
    /// replaced by a fresh one with a spawn shield if the match still runs. Campaign: a second
    /// later the battle is lost.
    /// </summary>
    public override IEnumerator DestroyGameObject()
    {
        if (GameController.instance.modePlay == Mode.PvP)
        {
            if (ID == 1)
            {
                GameController.instance.score2++;
                UIManager.instance.SetScoreTxtPlayer(false);
            }
            else
            {
                GameController.instance.score1++;
                UIManager.instance.SetScoreTxtPlayer(true);
            }
            yield return new WaitForSeconds(1f);
            if (GameController.instance.stateGame == StateGame.RunningGame)
            {
                healthBar.transform.parent.gameObject.Recycle();
                Destroy(gameObject);
                Manager.instance.SpawnStickManPlayer(ID == 1, false, true);
            }
        }
        else
        {
            yield return new WaitForSeconds(1f);
            Manager.instance.OnEndLoseGameCampain();
            UIManager.instance.OnLoseGameModeCampain();
        }
    }
}
