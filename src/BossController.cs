/*
 * Runs a campaign boss archer as a per-frame state machine on top of StickMan. Update waits
 * briefly, rolls a level-scaled chance to shoot, aims with a level-scaled chance to miss, and Fire
 * then eases angle and draw force toward the aim over several frames before releasing.
 * RespawnArrow redraws the bow, reopens the cycle and may enable the teleport marker, and Teleport
 * moves the boss to another height slot. The flags isFire, isCountFire and isFiring are shared by
 * these methods and are reset together to restart the cycle. When health reaches zero, the damage
 * overrides pay out coins and score and end the campaign.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossController : StickMan {
    public PostionEnemy[] postionEnemys;

    /// <summary>
    /// Index of the current height slot, expected to be 0, 1 or 2. Teleport always picks a
    /// different one.
    /// </summary>
    public int idPostion;

    public float damage;

    private bool rdFire;

    /// <summary>
    /// Degrees per second at which Fire turns the bow toward the target angle.
    /// </summary>
    public float accelAngle;

    /// <summary>
    /// Draw force gained per second, applied only once the angle has reached its target.
    /// </summary>
    public float accelForce;

    private float curTime;

    /// <summary>
    /// True while a shot is released or pending respawn. Update does nothing until RespawnArrow or
    /// Teleport clears it.
    /// </summary>
    private bool isFire;

    private bool isCountFire;

    private bool isFiring;

    private float timeFire;

    private float rdAngleFire;

    private float angleFire;

    private float rdForceFire;

    private float forceFire;

    private float waitTime;

    public GameObject checkTeleport;

    public override IEnumerator DestroyGameObject()
    {
        // The teleport marker and shield are hidden before the 3 second delay so neither stays
        // visible on the dying boss.
        checkTeleport.SetActive(false);
        this.effectShield.SetActive(false);

        Manager.instance.isEndGame = true;
        yield return new WaitForSeconds(3f);
        Manager.instance.OnEndWinGameCampain();
        Destroy(this.gameObject);
    }
    public void Start()
    {
        base.Start();
        isFire = true;
        // Starts the game with isFire true so the boss is idle, and the first shot cycle opens
        // after 2 seconds without redrawing the bow.
        StartCoroutine(RespawnArrow(false, 2f));
    }
    public void OnStart(float damage, float hp)
    {
        this.damage = damage;
        this.hp = hp;
        // isMove false allows RespawnArrow to roll for teleports. curHp starts full.
        isMove = false;
        curHp = hp;
    }
    public void Update()
    {
        // Nothing, including base.Update, runs unless the game is running and the boss is not
        // frozen.
        if (GameController.instance.stateGame != StateGame.RunningGame)
        {
            return;
        }
        if (isFreeze)
        {
            return;
        }
        base.Update();
        if (!isFire && !isDie)
        {
            if (!isCountFire)
            {
                // First frame of a cycle: reset the timer and read the current bow angle, with
                // force starting at zero.
                isCountFire = true;

                isFiring = false; 
                curTime = 0;

                // For level 1 the raw value is 0.2. Higher levels give smaller raw values, which
                // the clamp lifts back to 0.2.
                waitTime = Mathf.Clamp(0.2f * Mathf.Pow(0.95f, GameController.instance.level - 1), 0.2f, 0.6f);

                rdAngleFire = bow.angleAutoFire * Mathf.Rad2Deg;

                rdForceFire = bow.forceAutoFire;

                angleFire = bow.BowShaft.transform.localRotation.eulerAngles.z;

                forceFire = 0;
            }
            else
            {
                if (!isFiring)
                {
                    curTime += Time.deltaTime;
                    if (curTime >= waitTime && !isDie)
                    {
                        int ran = Random.Range(0, 100);

                        // Integer division, so level 40 gives 15 + 20 = 35, a 35% chance per roll.
                        // It is capped at 75%.
                        int ranFire = Mathf.Clamp(15 + GameController.instance.level / 2, 15, 75);

                        if (ran < ranFire)
                        {
                            // Committing to a shot hides the teleport marker so the boss cannot
                            // teleport mid-draw.
                            checkTeleport.SetActive(false);
                            if (Manager.instance.player1 != null && !Manager.instance.player1.isDie)
                            {
                                if (GameController.instance.level > 35)
                                {
                                    // Level 40 gives 5 + 2 = 7, so a shield is granted on 7% of
                                    // shots. The cap is 20%.
                                    float rdShield = Mathf.Clamp(5f + 0.05f * GameController.instance.level, 5f, 20f);
                                    int ranShield = Random.Range(0, 100);
                                    if (ranShield < rdShield)
                                    {
                                        GetShieldItem(2f, true);
                                    }
                                }
                                else if (GameController.instance.level > 10)
                                {
                                    // Integer arithmetic: level 25 gives 50 / 10 = 5, a 5% chance.
                                    float rdShield = Mathf.Clamp(2 * GameController.instance.level / 10, 2, 10);
                                    int ranShield = Random.Range(0, 100);
                                    if (ranShield < rdShield)
                                    {
                                        GetShieldItem(2f, true);
                                    }
                                }

                            }

                            float ranMiss = Random.Range(0f, 1f);

                            // Grows 8% per level: level 20 gives about 0.02 × 4.66 ≈ 0.093. It is
                            // capped at 0.3.
                            float percentMiss = Mathf.Clamp(0.02f * Mathf.Pow(1.08f, GameController.instance.level), 0.02f, 0.3f);

                            if (Manager.instance.isRevive)
                            {
                                // After a revive, the chance of the false branch below is halved.
                                percentMiss /= 2f;
                            }

                            if (ranMiss < percentMiss)
                            {
                                bow.CaculateAngleAndForceToTarget(false);
                            }
                            else
                            {
                                bow.CaculateAngleAndForceToTarget(true);

                            }

                            // The aim is re-read after the calculation, replacing the values
                            // stored at cycle start.
                            rdAngleFire = bow.angleAutoFire * Mathf.Rad2Deg;

                            rdForceFire = bow.forceAutoFire;

                            stickManAnimation.stateStickMan = StateStickMan.Shooting;
                            stickManAnimation.OnShooting();

                            Fire();

                            isFiring = true;
                        }
                        else
                        {
                            // A failed roll sends the next frame back to the setup branch, so the
                            // wait and roll repeat.
                            isCountFire = false;
                            curTime = 0;
                        }
                    }
                }
                else
                {
                    // Once drawing has started, Fire runs every frame until it releases and sets
                    // isFire.
                    Fire();
                }


            }
        }


    }
    public void Fire()
    {
        bow.drawingBow = true;

        // Chooses the turning direction. Force only grows after the angle has been clamped onto
        // its target, so the bow aims first and then draws.
        if (Mathf.Sign(rdAngleFire - angleFire) > 0)
        {
            angleFire += Time.smoothDeltaTime * accelAngle;
            if (angleFire > rdAngleFire)
            {
                angleFire = rdAngleFire;
                forceFire += Time.smoothDeltaTime * accelForce;
                if (forceFire > rdForceFire)
                {
                    forceFire = rdForceFire;
                }
            }
        }
        else
        {
            angleFire -= Time.smoothDeltaTime * accelAngle;
            if (angleFire < rdAngleFire)
            {
                angleFire = rdAngleFire;
                forceFire += Time.smoothDeltaTime * accelForce;
                if (forceFire > rdForceFire)
                {
                    forceFire = rdForceFire;
                }
            }
        }
        
        // The aim is passed as direction (1, tan angle), so the angle is converted back to radians
        // here.
        bow.EnemyContinueBowDraw(new Vector3(1, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0), true, forceFire);

        // Exact equality holds because both values are clamped onto their targets above.
        if (forceFire == rdForceFire && angleFire == rdAngleFire)
        {
            isFire = true;
            bow.FireArrow(new Vector3(1, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0) * forceFire, true);
            bow.drawingBow = false;
            // Clears isFire after 1 second, which reopens the cycle in Update.
            StartCoroutine(RespawnArrow(true, 1f));
        }
    }
    /// <summary>
    /// Does nothing if the boss died during the wait. Otherwise it clears both cycle flags so the
    /// next Update starts a new cycle.
    /// </summary>
    public IEnumerator RespawnArrow(bool isSpawnArrow, float timeRespawn)
    {
        yield return new WaitForSeconds(timeRespawn);
        if (!isDie)
        {
            if (isSpawnArrow)
            {
                // Only called with true after a release, when the bow needs a new arrow and the
                // animation returns to idle.
                bow.BeginBowDraw(false);

                stickManAnimation.stateStickMan = StateStickMan.Idle;
                stickManAnimation.OnIdle();
            }

            isFire = false;
            isCountFire = false;

            if (!isMove)
            {
                if (GameController.instance.level > 50)
                {
                    // Level 60 gives 5 + 12 = 17, a 17% chance to show the teleport marker. It is
                    // capped at 30%.
                    float rdTeleport = Mathf.Clamp(5f + 0.2f * GameController.instance.level, 5f, 30f);
                    int ranTeleport = Random.Range(0, 100);
                    if (ranTeleport < rdTeleport)
                    {
                        checkTeleport.SetActive(true);
                    }
                }
                else if (GameController.instance.level > 30)
                {
                    // Levels 31 to 50 use a flat 5%. At level 30 and below the marker is never
                    // enabled here.
                    float rdTeleport = 5;
                    int ranTeleport = Random.Range(0, 100);
                    if (ranTeleport < rdTeleport)
                    {
                        checkTeleport.SetActive(true);
                    }
                }
            }
        }
    }
    public IEnumerator Teleport()
    {
        // Random.Range on ints excludes the upper bound, so every case picks one of the other two
        // slots, for example 0 becomes 1 or 2. Any other value is kept.
        switch (idPostion)
        {
            case 0:
                idPostion = Random.Range(1, 3);
                break;
            case 1:
                int ran = Random.Range(0, 2);
                idPostion = ran == 0 ? 2 : 0;
                break;
            case 2:
                idPostion = Random.Range(0, 2);
                break;
        }

        float rdX;

        if (GameController.instance.control == 0)
        {
            // X is taken from slot 2 of the enemy prefab's positions. When control is not 0, the
            // range is mirrored to negative x.
            rdX = Random.Range(Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);
        }
        else
        {
            rdX = Random.Range(-Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, -Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);

        }
        // Height comes from the new slot's minimum y in the prefab.
        float posY = Manager.instance.enemyPrefab.GetComponent<EnemyController>().postionEnemys[idPostion].minXAndY.y;

        // The effect plays at the old position before the boss is hidden.
        Manager.instance.effectTeleport.transform.position = this.transform.position;
        Manager.instance.effectTeleport.SetActive(true);
        Manager.instance.effectTeleport.GetComponent<ParticleSystem>().Play();

        this.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        // z is kept so draw order is unchanged.
        this.transform.position = new Vector3(rdX, posY, this.transform.position.z);

        checkTeleport.SetActive(false);

        this.gameObject.SetActive(true);

        // Clears the cycle flags so the boss starts a fresh shot cycle at its new position.
        isFire = false;
        isCountFire = false;
    }
    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
    {
        base.GetHit(damage, bodyPart, effectBody, effectHead, angle);
        CaculateBonus(bodyPart);
    }
    public override void CaculateBonus(string bodyPart)
    {
        base.CaculateBonus(bodyPart);
        if (curHp <= 0)
        {
            ReleaseOutfit();
            // Random.Range with ints gives 3 or 4 coins. Score is level × 5.
            int coin = Random.Range(3, 5);
            int score = GameController.instance.level * 5;
            if (bodyPart.Equals("Head"))
            {
                score *= 2;
                // A headshot triples coins and doubles score: 4 coins become 12.
                coin = coin + coin * 2;
                PlayerPrefs.SetInt("HeadshotCount", PlayerPrefs.GetInt("HeadshotCount") + 1);

            }
            if (GameController.instance.isVipAccess == 1)
            {
                // Integer half bonus: 12 becomes 18, and 3 becomes 4.
                coin = coin + coin / 2;
            }

            SpawnCoinEffect(coin);

            UIManager.instance.RunEffectScoreModeCampain(score);
            StartCoroutine(DestroyGameObject());

        }
    }
    public override void GetBomb(float damage)
    {
        base.GetBomb(damage);
        // Same payout as CaculateBonus but without the headshot bonus. Shield and heal texts are
        // refreshed as well.
        if (curHp <= 0)
        {
            ReleaseOutfit();
            int coin = Random.Range(3, 5);
            int score = GameController.instance.level * 5;
            if (GameController.instance.isVipAccess == 1)
            {
                coin = coin + coin / 2;
            }

            SpawnCoinEffect(coin);

            UIManager.instance.RunEffectScoreModeCampain(score);

            UIManager.instance.SetShieldTxtModeCampain();
            UIManager.instance.SetHealTxtModeCampain();

            StartCoroutine(DestroyGameObject());

        }
    }
    public void SpawnHealthBar()
    {
        // Uses the single campaign health bar panel rather than creating one.
        healthBar = UIManager.instance.healthBarModeCampainPanel;
        SetHealthBar(false);
    }
    public void ReleaseOutfit()
    {
        if (helmet != null)
        {
            // The helmet is reparented to the boss root, unconstrained, and pushed with the
            // velocity of the arm's grandchild rigidbody so it flies off with the body's motion.
            helmet.transform.parent = this.transform;
            helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            helmet.GetComponent<Rigidbody2D>().AddForce(armToBowParent.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().velocity);
        }
    }
}
