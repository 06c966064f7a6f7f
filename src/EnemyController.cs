/*
 * Runs an enemy stick man that, while the game is running, waits a level-scaled delay, rolls
 * whether to shoot, then turns its bow toward a computed angle and builds force frame by frame
 * until it releases an arrow. Update steps through setup, waiting and drawing with isCountFire and
 * isFiring, Fire eases the angle then the force, and RespawnArrow re-arms one second after a shot.
 * When a hit or bomb leaves health at zero, rewards are paid and DestroyGameObject, a second
 * later, either spawns the boss or respawns an enemy, then removes this object 1.5 seconds after
 * that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PostionEnemy
{
    public Vector2 minXAndY;
    public Vector2 maxXAndY;
}

public class EnemyController : StickMan
{
    public PostionEnemy[] postionEnemys;
    /// <summary>
    /// Slot index passed on to the spawn calls; DestroyGameObject copies it from a living enemy
    /// into the z of a Vector3.
    /// </summary>
    public int idPostion = 0;
    public float damage;

    /// <summary>
    /// Degrees per second by which Fire turns angleFire toward rdAngleFire.
    /// </summary>
    [SerializeField]
    public float accelAngle;
    /// <summary>
    /// Force added per second once the aim angle is reached, up to rdForceFire.
    /// </summary>
    [SerializeField]
    public float accelForce;

    /// <summary>
    /// Seconds waited since the current shot cycle was set up, compared with waitTime.
    /// </summary>
    private float curTime;
    /// <summary>
    /// True from Start until the first RespawnArrow ends and from each release until the next one;
    /// Update leaves the bow alone while it is set.
    /// </summary>
    private bool isFire;
    /// <summary>
    /// With isFiring it marks the phase: isCountFire false means set up next frame, true with
    /// isFiring false means waiting, both true means Fire runs each frame.
    /// </summary>
    public bool isCountFire;
    public bool isFiring;

    private float timeFire;
    /// <summary>
    /// Target angle in degrees, converted from the bow's computed angle; angleFire below is the
    /// current angle that Fire moves toward it.
    /// </summary>
    private float rdAngleFire;
    private float angleFire;
    private float rdForceFire;
    private float forceFire;
    private float waitTime;

    /// <summary>
    /// Runs after a kill: computes the exp needed for the boss, updates tutorial counters, waits a
    /// second, then chooses between boss spawn and enemy respawn before starting DestroyEnemy.
    /// </summary>
    public override IEnumerator DestroyGameObject()
    {
        effectShield.SetActive(false);

        // The threshold grows 5% per level from startExpEnough and is capped at 15 before
        // rounding; at level 11 the factor is 1.05^10, about 1.63.
        float expEnough = Mathf.Clamp(Manager.instance.startExpEnough * Mathf.Pow(1.05f, (GameController.instance.level - 1)), Manager.instance.startExpEnough, 15);
        expEnough = Mathf.RoundToInt(expEnough);
        // From level 30 a bonus of 1 plus one per ten levels above 30 is added by integer
        // division; level 45 adds 1 + 15/10 = 2, so the total can pass the cap of 15.
        if (GameController.instance.level >= 30)
        {
            expEnough += 1 + (GameController.instance.level - 30) / 10;
        }

        // PlayerPrefs.GetInt gives 0 for a missing key, so the first counted kill stores 1.
        if (GameController.instance.isPlayTutorial == 1)
        {
            PlayerPrefs.SetInt("EnemyCount", PlayerPrefs.GetInt("EnemyCount") + 1);
            UIManager.instance.SetProgressBarLevel(expEnough);
        }

        if (UIManager.instance.animTutorial.gameObject.activeSelf)
        {
            UIManager.instance.animTutorial.gameObject.SetActive(false);
            GameController.instance.isSpawnSuperHintFire = 1;
        }

        // Holds the chosen x and y with that enemy's idPostion in z, so one value carries both
        // position and slot; it stays zero if no child is tagged Enemy.
        Vector3 posEnemyMoveTo = new Vector3();
        // isSpawnBoss is read after this wait, not at the moment of death.
        yield return new WaitForSeconds(1.0f);

        if (!Manager.instance.isSpawnBoss)
        {
            // Stops at the first enemy child still alive; if none is alive, the last enemy child
            // seen is used even though it is dead.
            for (int i = 0; i < Manager.instance.characterTF.childCount; i++)
            {
                if (Manager.instance.characterTF.GetChild(i).CompareTag("Enemy"))
                {
                    posEnemyMoveTo = new Vector3(Manager.instance.characterTF.GetChild(i).position.x, Manager.instance.characterTF.GetChild(i).position.y, Manager.instance.characterTF.GetChild(i).GetComponent<EnemyController>().idPostion);

                    if (!Manager.instance.characterTF.GetChild(i).GetComponent<StickMan>().isDie)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            // Once a boss exists, a dead enemy is only removed, with no respawn.
            StartCoroutine(DestroyEnemy());
            yield break;
        }

        // exp already includes this kill, since CaculateBonus and GetBomb add it before starting
        // this coroutine.
        if (GameController.instance.exp >= expEnough)
        {
            if (!Manager.instance.isSpawnBoss)
            {
                Manager.instance.isSpawnBoss = true;
                UIManager.instance.OnBossStartAppear();
                Manager.instance.SpawnStickManBoss((int)posEnemyMoveTo.z, new Vector2(posEnemyMoveTo.x, posEnemyMoveTo.y), isMove);
            }
        }
        else
        {
            Manager.instance.RespawnStickManEnemy((int)posEnemyMoveTo.z, new Vector2(posEnemyMoveTo.x, posEnemyMoveTo.y), isMove);
        }

        // Removal comes 1.5 seconds after the spawn call.
        StartCoroutine(DestroyEnemy());
    }

    public IEnumerator DestroyEnemy()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Sets isFire so Update holds off; RespawnArrow with false clears it after one second without
    /// drawing a new arrow or changing the animation.
    /// </summary>
    public void Start()
	{
        base.Start();

        isFire = true;
		StartCoroutine (RespawnArrow (false, 1));
	}

	/// <summary>
	/// Sets damage and maximum hp, and fills current hp to that maximum.
	/// </summary>
	public void OnStart(float damage, float hp)
	{
		this.damage = damage;
		this.hp = hp;

		curHp = hp;
	}

	public void Update()
	{
        if (GameController.instance.stateGame == StateGame.RunningGame)
        {
            // A frozen enemy skips base.Update as well as its own firing logic.
            if (isFreeze)
            {
                return;
            }

            base.Update();

            if (!isFire && !isDie)
            {
                // Setup frame: resets timer and force, sets the delay, and starts the aim from the
                // bow shaft's local z angle, which eulerAngles gives in degrees from 0 to 360.
                if (!isCountFire)
                {
                    isCountFire = true;
                    isFiring = false;
                    curTime = 0;

                    // The delay shrinks 5% per level from 0.6 seconds to a floor of 0.2; level 11
                    // gives 0.6 * 0.95^10, about 0.36, and from level 23 the floor applies.
                    waitTime = Mathf.Clamp(0.6f * Mathf.Pow(0.95f, (GameController.instance.level - 1)), 0.2f, 0.6f);
                    angleFire = bow.BowShaft.transform.localRotation.eulerAngles.z;
                    forceFire = 0;
                }
                else if (!isFiring)
                {
                    curTime += Time.deltaTime;

                    if (curTime >= waitTime && !isDie)
                    {
                        // When isPlayTutorial is not 1, or the roll fails, the flags reset so the
                        // next frame sets up a new wait.
                        if (GameController.instance.isPlayTutorial == 1)
                        {
                            int ran = Random.Range(0, 100);
                            // Chance to shoot in percent, one point per two levels: level 40 gives
                            // 15 + 20 = 35, and from level 120 it stays at 75.
                            int percent = Mathf.Clamp(15 + GameController.instance.level / 2, 15, 75);
                            if (ran < percent)
                            {
                                if (Manager.instance.player1 != null)
                                {
                                    if (!Manager.instance.player1.isDie)
                                    {
                                        // Before shooting, the enemy may gain a shield while the
                                        // player lives; above level 80 the chance is 5 plus 0.03
                                        // per level, up to 20, so level 100 gives 8.
                                        if (GameController.instance.level > 80)
                                        {
                                            float shieldPercent = Mathf.Clamp((5 + 0.03f * GameController.instance.level), 5, 20);
                                            int ranShield = Random.Range(0, 100);
                                            if (ranShield < shieldPercent)
                                            {
                                                GetShieldItem(2, true);
                                            }
                                        }
                                        else if (GameController.instance.level > 50)
                                        {
                                            // Levels 51 to 80 use integer math: level 60 gives 2 *
                                            // 20 / 10 = 4 percent, level 80 gives 8.
                                            int shieldPercent = Mathf.Clamp((2 * (GameController.instance.level - 40) / 10), 2, 10);
                                            int ranShield = Random.Range(0, 100);
                                            if (ranShield < shieldPercent)
                                            {
                                                GetShieldItem(2, true);
                                            }
                                        }
                                    }
                                }

                                float ranMiss = Random.Range(0f, 1f);
                                // percentMiss is the chance that CaculateAngleAndForceToTarget is
                                // called with false instead of true. It grows 8% per level from
                                // 0.02 and is capped at 0.30. At level 20 it is 0.02 * 1.08^20,
                                // about 0.093. After a revive it is halved.
                                float percentMiss = Mathf.Clamp(0.02f * Mathf.Pow(1.08f, GameController.instance.level), 0.02f, 0.30f);
                                if (Manager.instance.isRevive)
                                {
                                    percentMiss /= 2;
                                }

                                if (ranMiss < percentMiss)
                                {
                                    bow.CaculateAngleAndForceToTarget(false);
                                }
                                else
                                {
                                    bow.CaculateAngleAndForceToTarget(true);
                                }

                                // 57.29578 is 180/π, turning the bow's radian angle into degrees
                                // to match angleFire.
                                rdAngleFire = bow.angleAutoFire * 57.29578f;
                                rdForceFire = bow.forceAutoFire;

                                stickManAnimation.stateStickMan = StateStickMan.Shooting;
                                stickManAnimation.OnShooting();

                                Fire();

                                // From here each Update frame calls Fire until it releases.
                                isFiring = true;
                            }
                            else
                            {
                                isCountFire = false;
                                isFiring = false;
                            }
                        }
                        else
                        {
                            isCountFire = false;
                            isFiring = false;
                        }
                    }
                }
                else
                {
                    Fire();
                }
            }
        }
	}

	/// <summary>
	/// Each call first turns angleFire toward rdAngleFire at accelAngle degrees per second; only
	/// once it reaches or passes the target is it snapped there and the force raised by accelForce
	/// per second, capped at rdForceFire.
	/// </summary>
	public void Fire()
	{
		bow.drawingBow = true;

		// Mathf.Sign returns 1 for zero, so once the angle equals the target the next step
		// overshoots and is snapped back, letting the force keep growing.
		float step = Mathf.Sign (rdAngleFire - angleFire);
		angleFire += Time.smoothDeltaTime * accelAngle * step;

		if ((step > 0 && angleFire > rdAngleFire) || (step < 0 && angleFire < rdAngleFire)) {
			angleFire = rdAngleFire;

			forceFire += Time.smoothDeltaTime * accelForce;

			if (forceFire > rdForceFire) {
				forceFire = rdForceFire;
			}
		}

		// The x part is always 1, so the aim points toward positive x, and angles near 90 degrees
		// give a very large y.
		bow.EnemyContinueBowDraw (new Vector3 (1.0f, Mathf.Tan (angleFire / 57.29578f), 0), true, forceFire);

		// Exact equality can hold because both values were assigned straight from their targets
		// above.
		if (forceFire == rdForceFire && angleFire == rdAngleFire) {
			isFire = true;
			// The shot vector scales (1, tan angle) rather than a unit vector, so its length is
			// forceFire divided by the cosine of the angle.
			bow.FireArrow (new Vector3 (1.0f, Mathf.Tan (angleFire / 57.29578f), 0) * forceFire, true);
			bow.drawingBow = false;

			StartCoroutine (RespawnArrow (true, 1));
		}
	}

	/// <summary>
	/// If the enemy died during the wait nothing is reset, so isFire keeps its value and no new
	/// shot starts.
	/// </summary>
	public IEnumerator RespawnArrow(bool isSpawnArrow, float timeRespawn)
	{
		yield return new WaitForSeconds (timeRespawn);

		if (!isDie) {
			if (isSpawnArrow) {
				bow.BeginBowDraw (false);

				stickManAnimation.stateStickMan = StateStickMan.Idle;
				stickManAnimation.OnIdle();
			}

			isFire = false;

			isCountFire = false;
			isFiring = false;
		}
	}

    /// <summary>
    /// Rewards are handled in CaculateBonus, which acts only if this hit left curHp at zero or
    /// below.
    /// </summary>
    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
	{
		base.GetHit (damage, bodyPart, effectBody, effectHead, angle);

        CaculateBonus(bodyPart);
    }

    public override void CaculateBonus(string bodyPart)
    {
        if (curHp <= 0)
        {
            if (animHeathBar != null)
            {
                StopCoroutine(animHeathBar);
            }

            healthBar.transform.parent.gameObject.Recycle();

            // Base rewards are 1 coin, score equal to the level and 1 exp; a headshot doubles all
            // three and counts toward HeadshotCount.
            int money = 1;
            int score = GameController.instance.level;
            int exp = 1;

            if (bodyPart.Equals("Head"))
            {
                score *= 2;
                money *= 2;
                GameController.instance.exp += exp * 2;

                PlayerPrefs.SetInt("HeadshotCount", PlayerPrefs.GetInt("HeadshotCount") + 1);
            }
            else
            {
                GameController.instance.exp += exp;
            }

            // VIP adds half the coins by integer division: 1 stays 1, while a headshot's 2 becomes
            // 3.
            if (GameController.instance.isVipAccess == 1)
            {
                money += money / 2;
            }

            SpawnCoinEffect(money);
            UIManager.instance.RunEffectScoreModeCampain(score);

            UIManager.instance.SetShieldTxtModeCampain();
            UIManager.instance.SetHealTxtModeCampain();

            StartCoroutine(DestroyGameObject());
        }
    }

    /// <summary>
    /// Same payout as a body kill, without the headshot bonus or the shield and heal text updates.
    /// </summary>
    public override void GetBomb(float damage)
    {
        base.GetBomb(damage);

        if (curHp <= 0)
        {
            if (animHeathBar != null)
            {
                StopCoroutine(animHeathBar);
            }

            healthBar.transform.parent.gameObject.Recycle();

            int money = 1;
            int score = GameController.instance.level;
            int exp = 1;

            if (GameController.instance.isVipAccess == 1)
            {
                money += money / 2;
            }

            SpawnCoinEffect(money);
            GameController.instance.exp += exp;

            UIManager.instance.RunEffectScoreModeCampain(score);

            StartCoroutine(DestroyGameObject());
        }
    }
}
