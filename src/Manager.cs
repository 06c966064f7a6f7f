/*
 * Spawns, places and arms every fighter in a round, starts the campaign (Endless) and two-player
 * (PvP) rounds, and tears them down when a round ends. Each spawn method instantiates a prefab
 * under characterTF and derives its position, damage and facing from GameController's level and
 * control flag. It then attaches a bow from bows and runs the StickMan health-bar and
 * StickManAnimation setup. Level-based values computed here set enemy and boss strength, the exp
 * goal, and the barrier and moving-round chances. When control is not 0, every spawn uses a
 * mirrored layout. The end-of-round methods stop this component's coroutines and destroy
 * everything under characterTF.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Manager to wake. A later Manager leaves this reference unchanged and is not
    /// destroyed, so other scripts keep using the first one.
    /// </summary>
    public static Manager instance;
    public bool isEndGame;
    public bool isRevive;
    /// <summary>
    /// Base and floor of the campaign exp goal. OnStartGameModeCampain grows it 5% per level above
    /// 1 and caps it at 15 before rounding.
    /// </summary>
    public float startExpEnough;
    /// <summary>
    /// Base and floor of boss hp. CoroutineSpawnBoss adds 3 per level above 1 and caps the result
    /// at 450.
    /// </summary>
    public float startHp;
    
    /// <summary>
    /// Level tiers scanned in Start; only endLv is read here.
    /// </summary>
    public BlackList[] blackList;
    public Boss[] bosses;
    
    public Transform poolTF;
    /// <summary>
    /// Parent of every spawned fighter. Each end-of-round method destroys all its children, and the
    /// campaign handlers call bow.OnEndGame on each, so every child must carry a StickMan with a
    /// bow.
    /// </summary>
    public Transform characterTF;

    /// <summary>
    /// Bow prefabs. Normal enemies, player 2 and non-Endless player 1 always get index 0. Endless
    /// player 1 uses currentBow, and bosses use an entry picked through UIManager.bowBlackLists.
    /// </summary>
    public GameObject[] bows;
    /// <summary>
    /// Indexed by currentOutfit for Endless player 1 and through UIManager.outfitBlackLists for
    /// bosses.
    /// </summary>
    public OutfitOfPlayer[] outfitOfPlayers;

    /// <summary>
    /// Cloned for normal enemies. Its EnemyController bounds (minXAndMinY, maxXAndMaxY and the
    /// postionEnemys rows) are also read straight from the prefab to place respawned enemies and
    /// bosses. Its transform position is the default first-enemy spawn point.
    /// </summary>
    public GameObject enemyPrefab;
    public GameObject bossPrefab;
    public GameObject playerPrefab;

    public GameObject effectBloodBody;
    public GameObject effectBloodHead;
    public GameObject effectFireArrow;
    public GameObject effectIceArrow;
    public GameObject effectExplosionArrow;

    public GameObject effectSmallFire;
    public GameObject effectBigFire;
    public GameObject effectTeleport;

    [HideInInspector]
    public PlayerController player1, player2;
    public bool isSpawnBoss;
    /// <summary>
    /// Shown by chance at campaign start and hidden by every end-of-round method.
    /// </summary>
    public BarrierController barrier;
    public AudioSource audioGold;
    private void Awake() {
        if(instance == null) {
            instance = this;
        }
    }

    /// <summary>
    /// Stores the index of the first blackList entry whose endLv is at or above the current level.
    /// If the entries rise by endLv, that is the tier containing the level. If every endLv is below
    /// the level, curBlackBlist keeps its old value.
    /// </summary>
    void Start()
    {
        for(int i = 0; i < blackList.Length; i++) {
            if(GameController.instance.level <= blackList[i].endLv) {
                GameController.instance.curBlackBlist = i;
                break;
            }
        }
    }

    /// <summary>
    /// Creates the first enemy of a round and returns where it went. x and y are the world
    /// position; z carries the row index 0–2, not a depth, so RespawnStickManEnemy can place a
    /// second enemy relative to this one. Unless isPlayTutorial is 1, the row stays 0 and the
    /// prefab's own position is used.
    /// </summary>
    public Vector3 SpawnStickManEnemy(bool isMove) {
        GameObject enemy = Instantiate(enemyPrefab, characterTF);
        float x = enemyPrefab.transform.position.x;
        float y = enemyPrefab.transform.position.y;
        int idPostion = 0;
        // Random.Range with ints excludes its upper bound, so the row is 0, 1 or 2. x is drawn
        // anywhere along that row, and y is the row's fixed height.
        if(GameController.instance.isPlayTutorial == 1) {
            idPostion = UnityEngine.Random.Range(0, 3);
            x = UnityEngine.Random.Range(enemy.GetComponent<EnemyController>().postionEnemys[idPostion].minXAndY.x, 
                enemy.GetComponent<EnemyController>().postionEnemys[idPostion].maxXAndY.x);
            y = enemy.GetComponent<EnemyController>().postionEnemys[idPostion].minXAndY.y;
        }
        
        enemy.GetComponent<StickMan>().isPlayer = false;
        enemy.GetComponent<EnemyController>().idPostion = idPostion;
        // Damage is 6 through level 30. From level 31 it is Round(2 +
        // 0.99^(level−1)·0.3·(level−1)); level 31 gives 2 + 0.7397·9 ≈ 8.66, which rounds to 9.
        // Above 100 the curve is frozen at its level-100 value, Round(2 + 0.3697·29.7) = 13. Only
        // 0.15 per extra level is added, unrounded, so level 110 gives 14.5.
        float damage = 6;
        if(GameController.instance.level > 100) {
            damage = Mathf.Round(2 + Mathf.Pow(0.99f, 99) * 0.3f * 99) + 0.15f * (GameController.instance.level - 100);
        } else if(GameController.instance.level > 30) {
            damage = Mathf.Round(2 + Mathf.Pow(0.99f, GameController.instance.level - 1) * 0.3f * (GameController.instance.level - 1));
        }
        enemy.GetComponent<EnemyController>().OnStart(3, damage);
        
        
        // In layout 0 the enemy keeps the prefab's side and fires left. Otherwise x is mirrored,
        // the scale is reset to one and it fires right. The bow sits under bowParent at local
        // zero. Its OnStart reads EnemyController.damage, so it runs after OnStart(3, damage).
        if(GameController.instance.control == 0) {
            enemy.transform.position = new Vector3(x, y, 0);
            GameObject bow = Instantiate(bows[0], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Left;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<EnemyController>().damage);
        } else {
            enemy.transform.position = new Vector3(-x, y, 0);
            enemy.transform.localScale = Vector3.one;
            GameObject bow = Instantiate(bows[0], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Right;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<EnemyController>().damage);
        }

        enemy.GetComponent<StickMan>().SpawnHealthBar();

        SoundAndAudioManager.instance.SetAudio(enemy.GetComponent<StickMan>().audioSource);
        // For moving enemies the second child is reparented under the first, so it follows the
        // first child's motion. This depends on the prefab's child order and must happen only once
        // per instance.
        if(isMove) {
            enemy.transform.GetChild(1).parent = enemy.transform.GetChild(0);
        }
        enemy.GetComponent<StickMan>().isMove = isMove;
        enemy.GetComponent<StickManAnimation>().OnStart();

        // The returned x matches the placed position in either layout.
        if(GameController.instance.control == 0) {
            return new Vector3(x, y, idPostion);
        } else {
            return new Vector3(-x, y, idPostion);
        }
        
    }

    /// <summary>
    /// Places an enemy relative to an earlier one. idPosY is that enemy's row and prevPos its
    /// position, as returned by SpawnStickManEnemy. The x bounds come from the enemy prefab's
    /// minXAndMinY and maxXAndMaxY, and y is the chosen row's height from postionEnemys.
    /// </summary>
    public void RespawnStickManEnemy(int idPosY, Vector2 prevPos, bool isMove) {
        float x = 0;
        float y = 0;
        int idPos = 0;
        float dissX = 0;

        if(GameController.instance.control == 0) {
            if(isMove == false) {
                // An idPosY outside 0–2 matches no case, leaving row 0 and x at 0.
                switch(idPosY) {
                    // From row 0 the enemy moves to row 1 or 2. On row 2 it goes anywhere in
                    // range. On row 1 it goes 5–10 units right of the previous x, clamped to the
                    // max; for example, prevPos.x 12 with a gap of 7 and a max of 16 ends at 16.
                    case 0:
                        idPos = UnityEngine.Random.Range(1, 3);
                        if(idPos == 2) {
                            x = UnityEngine.Random.Range(enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                        } else {
                            dissX = UnityEngine.Random.Range(5f, 10f);
                            x = prevPos.x + dissX;
                            if(x > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                x = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    // From row 1 a coin flip picks row 2, 5–10 units right and clamped to the max,
                    // or row 0, 5–10 units left and clamped to the min.
                    case 1:
                        int ordering = UnityEngine.Random.Range(0, 2);
                        switch(ordering) {
                            case 0:
                                idPos = 2;
                                dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x + dissX;
                                if(x > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                    x = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                idPos = 0;
                                dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x - dissX;
                                if(x < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    x = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    // From row 2 a coin flip picks row 0 anywhere in range, or row 1, 5–10 units
                    // left and clamped to the min.
                    case 2:
                        int odr = UnityEngine.Random.Range(0, 2);
                        switch(odr) {
                            case 0:
                                idPos = 0;
                                x = UnityEngine.Random.Range(enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, 
                                    enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                idPos = 1;
                                dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x - dissX;
                                if(x < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    x = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            } else {
                if(prevPos.x + 6.5f > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                    x = prevPos.x - 6.5f;
                } else {
                    x = prevPos.x + 6.5f;
                }
            }
            
            y = enemyPrefab.GetComponent<EnemyController>().postionEnemys[idPos].minXAndY.y;
        } else {
            if(isMove == false) {
                switch(idPosY) {
                    case 0:
                        idPos = UnityEngine.Random.Range(1, 3);
                        if(idPos == 2) {
                            x = UnityEngine.Random.Range(-enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                        } else {
                            dissX = UnityEngine.Random.Range(0f, 10f);
                            x = prevPos.x - dissX;
                            if(x < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                x = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        int ordering = UnityEngine.Random.Range(0, 2);
                        switch(ordering) {
                            case 0:
                                idPos = 2;
                                dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x - dissX;
                                if(x < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                    x = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                idPos = 0;
                                dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x + dissX;
                                if(x > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    x = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        int odr = UnityEngine.Random.Range(0, 2);
                        switch(odr) {
                            case 0:
                                idPos = 0;
                                x = UnityEngine.Random.Range(-enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, 
                                    -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                idPos = 1;
                                dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x + dissX;
                                if(x > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    x = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            } else {
                if(prevPos.x + 6.5f > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                    x = prevPos.x - 6.5f;
                } else {
                    x = prevPos.x + 6.5f;
                }
                idPos = UnityEngine.Random.Range(0, 3);
            }

            y = enemyPrefab.GetComponent<EnemyController>().postionEnemys[idPos].minXAndY.y;
        }

        GameObject enemy = Instantiate(enemyPrefab, characterTF);

        enemy.GetComponent<StickMan>().isPlayer = false;
        enemy.GetComponent<EnemyController>().idPostion = idPos;
        // Same damage curve as SpawnStickManEnemy, but it starts above level 20. Level 25 gives
        // Round(2 + 0.7857·7.2) = Round(7.66) = 8.
        float damage = 6;
        if(GameController.instance.level > 100) {
            damage = Mathf.Round(2 + Mathf.Pow(0.99f, 99) * 0.3f * 99) + 0.15f * (GameController.instance.level - 100);
        } else if(GameController.instance.level > 20) {
            damage = Mathf.Round(2 + Mathf.Pow(0.99f, GameController.instance.level - 1) * 0.3f * (GameController.instance.level - 1));
        }
        enemy.GetComponent<EnemyController>().OnStart(3, damage);
        if(GameController.instance.control == 0) {
            enemy.transform.position = new Vector3(x, y, 0);
            GameObject bow = Instantiate(bows[0], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Left;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<EnemyController>().damage);
        } else {
            // x was already computed in mirrored space, so unlike SpawnStickManEnemy it is not
            // negated again.
            enemy.transform.position = new Vector3(x, y, 0);
            enemy.transform.localScale = Vector3.one;
            GameObject bow = Instantiate(bows[0], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Right;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<EnemyController>().damage);
        }
        SoundAndAudioManager.instance.SetAudio(enemy.GetComponent<StickMan>().audioSource);
        // Same child reparenting as in SpawnStickManEnemy, but here it happens before
        // SpawnHealthBar.
        if(isMove) {
            enemy.transform.GetChild(1).parent = enemy.transform.GetChild(0);
        }
        enemy.GetComponent<StickMan>().isMove = isMove;
        enemy.GetComponent<StickMan>().SpawnHealthBar();
        enemy.GetComponent<StickManAnimation>().OnStart();
    }

    /// <summary>
    /// The boss spawn runs as a coroutine on this component. StopAllCoroutines in any end-of-round
    /// method cancels a boss still waiting out its one-second delay.
    /// </summary>
    public void SpawnStickManBoss(int idPosY, Vector2 prevPos, bool isMove) {
        StartCoroutine(CoroutineSpawnBoss(idPosY, prevPos, isMove));
    }

    public IEnumerator CoroutineSpawnBoss(int idPosY, Vector2 prevPos, bool isMove) {
        yield return new WaitForSeconds(1f);
        
        // Boss hp grows 3 per level from startHp and is capped at 450. With startHp 100, level 51
        // gives 250 and level 200 gives 450.
        int hp = (int)Mathf.Clamp(startHp + 3 * (GameController.instance.level - 1), startHp, 450f);
        float x = 0, y = 0;
        int idPos = 0;
        // The scale is set on the prefab before cloning, so the clone inherits its facing: −1 on x
        // in layout 0, one otherwise.
        if(GameController.instance.control == 0) {
            bossPrefab.transform.localScale = new Vector3(-1f, 1f, 1f);
        } else {
            bossPrefab.transform.localScale = Vector3.one;
        }
         GameObject enemy = Instantiate(bossPrefab, characterTF);

        // Boss damage is not rounded. Level 1 gives 3.05. Level 100 gives 3 + 1.05^99·0.05 ≈ 3 +
        // 125.2·0.05 ≈ 9.26, and each level above 100 adds 0.05.
        float damage = 0;
        if(GameController.instance.level <= 100) {
            damage = 3 + Mathf.Pow(1.05f, GameController.instance.level - 1) * 0.05f;
        } else {
            damage = 3 + Mathf.Pow(1.05f, 99) * 0.05f + (GameController.instance.level - 100) * 0.05f;
        }

        enemy.GetComponent<BossController>().OnStart(damage, hp);
        
        enemy.GetComponent<StickMan>().isPlayer = false;
        enemy.GetComponent<StickMan>().isMove = isMove;
        enemy.GetComponent<StickMan>().isJump = true;
        SoundAndAudioManager.instance.SetAudio(enemy.GetComponent<StickMan>().audioSource);

        // The outfit index cycles through outfitBlackLists over the tier's startLv..endLv range.
        // With startLv 1 and endLv 10, level 12 gives 11 % 10 = 1.
        GameObject outfit = Instantiate(outfitOfPlayers[UIManager.instance.outfitBlackLists[(GameController.instance.level - GameController.instance.startLv)%(GameController.instance.endLv - GameController.instance.startLv + 1)]].outfit, enemy.GetComponent<StickMan>().transform);
        outfit.GetComponent<OufitController>().stickMan = enemy.transform;
        outfit.GetComponent<OufitController>().SetOutfit();
        outfit.GetComponent<OufitController>().AddHelmet();
        
        // Position choice mirrors RespawnStickManEnemy, except two cases. Moving from row 0 to row
        // 2 uses postionEnemys[2]'s own x range, and the short gap from row 0 is 0–10 units.
        if(GameController.instance.control == 0) {            
            if(isMove == false) {
                switch(idPosY) {
                    case 0:
                        idPos = UnityEngine.Random.Range(1, 3);
                        if(idPos == 2) {
                            x = UnityEngine.Random.Range(enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, 
                                    enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);
                        } else {
                            float dissX = UnityEngine.Random.Range(0f, 10f);
                            x = prevPos.x + dissX;
                            if(x > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                x = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        int ordering = UnityEngine.Random.Range(0, 2);
                        switch(ordering) {
                            case 0:
                                idPos = 2;
                                float dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x + dissX;
                                if(x > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                    x = enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                idPos = 0;
                                dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x - dissX;
                                if(x < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    x = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        int odr = UnityEngine.Random.Range(0, 2);
                        switch(odr) {
                            case 0:
                                idPos = 0;
                                x = UnityEngine.Random.Range(enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, 
                                    enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                idPos = 1;
                                float dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x - dissX;
                                if(x < enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    x = enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            } else {
                if(prevPos.x + 6.5f > enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                    x = prevPos.x - 6.5f;
                } else {
                    x = prevPos.x + 6.5f;
                }
            }

            y = enemyPrefab.GetComponent<EnemyController>().postionEnemys[idPos].minXAndY.y;
            enemy.transform.position = new Vector3(x, y, 0);
            // The body (child 0) starts offset from the boss. Assuming characterTF is unscaled,
            // with the boss scaled −1 its world x is x + (width + 2 − x) = width + 2, just past
            // the play width. It then jumps back to local zero over 0.5 s while making one full
            // turn.
            enemy.transform.GetChild(0).localPosition = new Vector3(-(GameController.instance.width + 2 - x), 0f, 0f);
            
            // The bow index cycles through bowBlackLists by the same rule as the outfit.
            GameObject bow = Instantiate(bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv)%(GameController.instance.endLv - GameController.instance.startLv + 1)]], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Left;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            
            enemy.transform.GetChild(0).transform.DOLocalRotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            enemy.transform.GetChild(0).transform.DOLocalJump(Vector3.zero, 10, 1, 0.5f).SetEase(Ease.Linear);
            // The bow's OnStart reads BossController.damage, which BossController.OnStart set
            // above.
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<BossController>().damage);
        } else {
            if(isMove == false) {
                switch(idPosY) {
                    case 0:
                        idPos = UnityEngine.Random.Range(1, 3);
                        if(idPos == 2) {
                            x = UnityEngine.Random.Range(-enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].minXAndY.x, 
                                    -enemyPrefab.GetComponent<EnemyController>().postionEnemys[2].maxXAndY.x);
                        } else {
                            float dissX = UnityEngine.Random.Range(0f, 10f);
                            x = prevPos.x - dissX;
                            if(x < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                x = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                            }
                        }
                        break;
                    case 1:
                        int ordering = UnityEngine.Random.Range(0, 2);
                        switch(ordering) {
                            case 0:
                                idPos = 2;
                                float dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x - dissX;
                                if(x < -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x) {
                                    x = -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x;
                                }
                                break;
                            case 1:
                                idPos = 0;
                                dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x + dissX;
                                if(x > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    x = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                    case 2:
                        int odr = UnityEngine.Random.Range(0, 2);
                        switch(odr) {
                            case 0:
                                idPos = 0;
                                x = UnityEngine.Random.Range(-enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x, 
                                    -enemyPrefab.GetComponent<EnemyController>().maxXAndMaxY.x);
                                break;
                            case 1:
                                idPos = 1;
                                float dissX = UnityEngine.Random.Range(5f, 10f);
                                x = prevPos.x + dissX;
                                if(x > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                                    x = -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x;
                                }
                                break;
                        }
                        break;
                }
            } else {
                if(prevPos.x + 6.5f > -enemyPrefab.GetComponent<EnemyController>().minXAndMinY.x) {
                    x = prevPos.x - 6.5f;
                } else {
                    x = prevPos.x + 6.5f;
                }
                idPos = UnityEngine.Random.Range(0, 3);
            }

            y = enemyPrefab.GetComponent<EnemyController>().postionEnemys[idPos].minXAndY.y;

            enemy.transform.position = new Vector3(x, y, 0);
            // With scale one, the offset −(width + 2 + x) puts the body at world x −(width + 2),
            // the mirrored entry point.
            enemy.transform.GetChild(0).localPosition = new Vector3(-(GameController.instance.width + 2 + x), 0f, 0f);

            GameObject bow = Instantiate(bows[UIManager.instance.bowBlackLists[(GameController.instance.level - GameController.instance.startLv)%(GameController.instance.endLv - GameController.instance.startLv + 1)]], enemy.GetComponent<StickMan>().bowParent.transform);
            bow.transform.localPosition = Vector3.zero;
            bow.GetComponent<BowScript>().stickMan = enemy.GetComponent<StickMan>();
            enemy.GetComponent<StickMan>().dirFire = DirectionFire.Right;
            enemy.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
            
            enemy.transform.GetChild(0).transform.DOLocalRotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            enemy.transform.GetChild(0).transform.DOLocalJump(Vector3.zero, 10, 1, 0.5f).SetEase(Ease.Linear);
            bow.GetComponent<BowScript>().OnStart(enemy.GetComponent<BossController>().damage);
        }
        
        // OnBossEndAppear waits 0.5 s, the length of the entrance tweens, before finishing the
        // boss.
        StartCoroutine(OnBossEndAppear(enemy));
        enemy.GetComponent<StickMan>().isMove = isMove;
    }

    /// <summary>
    /// Completes a boss once its entrance is over. It reparents the child for moving rounds,
    /// notifies UIManager, adds the health bar, starts animation and clears the isJump flag that
    /// CoroutineSpawnBoss set. isMove is read after the wait, so the assignment made just after
    /// this coroutine starts is already in place.
    /// </summary>
    public IEnumerator OnBossEndAppear(GameObject boss) {
        yield return new WaitForSeconds(0.5f);
        if(boss.GetComponent<StickMan>().isMove) {
            boss.transform.GetChild(1).parent = boss.transform.GetChild(0);
        }
        UIManager.instance.OnBossEndAppear();
        boss.GetComponent<BossController>().SpawnHealthBar();
        boss.GetComponent<StickManAnimation>().OnStart();
        boss.GetComponent<StickMan>().isJump = false;
    }
    /// <summary>
    /// Player 1 spawns on the layout's normal side and player 2 on the opposite side. Each gets a
    /// bow, health bar, animation and audio, and the matching player1 or player2 field is filled.
    /// The shield passes 5 to GetShieldItem for player 1 and 2 for player 2.
    /// </summary>
    public void SpawnStickManPlayer(bool isPlayer1, bool isMove, bool isSpawnShield) {
        if(isPlayer1) {
            float x = playerPrefab.transform.position.x;
            float y = playerPrefab.transform.position.y;
            GameObject player = Instantiate(playerPrefab, characterTF);
            player.GetComponent<StickMan>().isPlayer = true;
            player.GetComponent<StickMan>().ID = 1;
            if(isSpawnShield) {
                player.GetComponent<StickMan>().GetShieldItem(5f, true);
            }

            // When isPlayTutorial is not 0, player 1 is placed randomly within the
            // PlayerController bounds, with y capped at −2 instead of the max y.
            if(GameController.instance.isPlayTutorial != 0) {
                x = UnityEngine.Random.Range(player.GetComponent<PlayerController>().minXAndMinY.x, player.GetComponent<PlayerController>().maxXAndMaxY.x);
                y = UnityEngine.Random.Range(player.GetComponent<PlayerController>().minXAndMinY.y, -2f);
            }
            // In Endless mode with an outfit chosen (index 0 or above), the player is dressed and
            // gains 2 hp per point of that outfit's outfitLevel; a level of 3 adds 6.
            if(GameController.instance.modePlay == Mode.Endless) {
                if(GameController.instance.currentOutfit >= 0) {
                    GameObject outfit = Instantiate(outfitOfPlayers[GameController.instance.currentOutfit].outfit, player.GetComponent<StickMan>().transform);
                    outfit.GetComponent<OufitController>().stickMan = player.transform;
                    outfit.GetComponent<OufitController>().SetOutfit();
                    outfit.GetComponent<OufitController>().AddHelmet();
                    outfit.GetComponent<OufitController>().AddHp();

                    player.GetComponent<StickMan>().hp += 2 * UpgradeManager.instance.outfitLevel[GameController.instance.currentOutfit];
                }               
            }
            
            if(GameController.instance.control == 0) {
                player.transform.position = new Vector3(x, y, 0);
                player.GetComponent<StickMan>().dirFire = DirectionFire.Right;
                GameObject bow;
                // Only Endless uses the chosen bow and applies isMove. Other modes always use
                // bows[0] and leave isMove at its prefab value.
                if(GameController.instance.modePlay == Mode.Endless) {
                    bow = Instantiate(bows[GameController.instance.currentBow], player.GetComponent<StickMan>().bowParent.transform);
                    if(isMove) {
                        player.transform.GetChild(1).parent = player.transform.GetChild(0);
                    }
                    player.GetComponent<StickMan>().isMove = isMove;
                } else {
                    bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                }
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            } else {
                // The mirrored layout flips x and the scale so player 1 faces and fires left.
                player.GetComponent<StickMan>().dirFire = DirectionFire.Left;
                player.transform.position = new Vector3(-x, y, 0);
                player.transform.localScale = new Vector3(-1, 1, 1);
                GameObject bow;
                if(GameController.instance.modePlay == Mode.Endless) {
                    bow = Instantiate(bows[GameController.instance.currentBow], player.GetComponent<StickMan>().bowParent.transform);
                    if(isMove) {
                        player.transform.GetChild(1).parent = player.transform.GetChild(0);
                    }
                    player.GetComponent<StickMan>().isMove = isMove;
                } else {
                    bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                }
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            }
            
            player1 = player.GetComponent<PlayerController>();
            player.GetComponent<StickMan>().SpawnHealthBar();
            player.GetComponent<StickManAnimation>().OnStart();
            SoundAndAudioManager.instance.SetAudio(player.GetComponent<StickMan>().audioSource);
        } else {
            GameObject player = Instantiate(playerPrefab, characterTF);
            // Player 2 is always placed randomly over the full bounds and gets no outfit.
            float x = UnityEngine.Random.Range(player.GetComponent<PlayerController>().minXAndMinY.x, player.GetComponent<PlayerController>().maxXAndMaxY.x);
            float y = UnityEngine.Random.Range(player.GetComponent<PlayerController>().minXAndMinY.y, player.GetComponent<PlayerController>().maxXAndMaxY.y);
            player.GetComponent<StickMan>().isPlayer = true;
            player.GetComponent<StickMan>().ID = 2;
            if(isSpawnShield) {
                player.GetComponent<StickMan>().GetShieldItem(2f, true);
            }
            // Player 2 takes the side opposite player 1: mirrored when control is 0, normal
            // otherwise.
            if(GameController.instance.control == 0) {
                player.GetComponent<StickMan>().dirFire = DirectionFire.Left;
                player.transform.position = new Vector3(-x, y, 0);
                player.transform.localScale = new Vector3(-1, 1, 1);
                GameObject bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            } else {
                player.GetComponent<StickMan>().dirFire = DirectionFire.Right;
                player.transform.position = new Vector3(x, y, 0); 
                GameObject bow = Instantiate(bows[0], player.GetComponent<StickMan>().bowParent.transform);
                bow.transform.localPosition = Vector3.zero;
                bow.GetComponent<BowScript>().stickMan = player.GetComponent<StickMan>();
                player.GetComponent<StickMan>().bow = bow.GetComponent<BowScript>();
                bow.GetComponent<BowScript>().OnStart();
            }
            
            player2 = player.GetComponent<PlayerController>();
            player.GetComponent<StickMan>().SpawnHealthBar();
            player.GetComponent<StickManAnimation>().OnStart();
            SoundAndAudioManager.instance.SetAudio(player.GetComponent<StickMan>().audioSource);
        }
    }

    /// <summary>
    /// Resets the round flags, sets the exp goal and spawns the campaign fighters. With
    /// startExpEnough 5, level 11 gives 5·1.05^10 ≈ 8.14, rounded to 8. At level 45 the goal is
    /// capped at 15, then 1 + 15/10 = 2 is added by integer division, giving 17.
    /// </summary>
    public void OnStartGameModeCampain() {
        isEndGame = false;
        isRevive = false;
        isSpawnBoss = false;
        GameController.instance.modePlay = Mode.Endless;
        GameController.instance.exp = 0;
        float exp = Mathf.Clamp(startExpEnough * Mathf.Pow(1.05f, GameController.instance.level - 1), startExpEnough, 15f );
        exp = Mathf.RoundToInt(exp);
        if(GameController.instance.level >= 30) {
           exp += 1 + (GameController.instance.level - 30) / 10;
        }
        UIManager.instance.SetProgressBarLevel(exp);
        if(GameController.instance.level > 1) {
            // The barrier chance in percent is 5 + 2·level, capped at 50: 25% at level 10, 49% at
            // level 22, and 50% from level 23 on.
            int chanceBarrier = Mathf.Clamp(5 + GameController.instance.level * 2, 5, 50);
            int ran = UnityEngine.Random.Range(0, 100);
            if(ran < chanceBarrier) {
                barrier.OnStart();
                barrier.gameObject.SetActive(true);
            }
            ran = UnityEngine.Random.Range(0, 100);
            // The moving-round chance is 2·level percent, capped at 50 from level 25. A moving
            // round gets a moving player and exactly one moving enemy, then returns early.
            int chanceEnemy = Mathf.Clamp(2 * GameController.instance.level, 0, 50);
            if(ran < chanceEnemy) {
                SpawnStickManPlayer(true, true, false);
                SpawnStickManEnemy(true);
                return;
            } else {
               SpawnStickManPlayer(true, false, false);
            }
        } else {
            SpawnStickManPlayer(true, false, false);
        }
        
        // Above level 30 a stationary round gets a second enemy, placed relative to the first
        // through the row index packed in pos.z.
        if(GameController.instance.level > 30) {
            Vector3 pos = SpawnStickManEnemy(false);
            RespawnStickManEnemy((int)pos.z, new Vector2(pos.x, pos.y), false);
        } else {
            SpawnStickManEnemy(false);
        }
    }

    /// <summary>
    /// Clears both players' scores and headshots, then spawns both players before starting the
    /// two-player panel, so both player fields are set when the panel starts.
    /// </summary>
    public void OnStartGameMode2Player() {
        isEndGame = false;
        isRevive = false;
        
        GameController.instance.modePlay = Mode.PvP;
        GameController.instance.score1 = 0;
        GameController.instance.score2 = 0;
        GameController.instance.headShot1 = 0;
        GameController.instance.headShot2 = 0;
        SpawnStickManPlayer(true, false, false);
        SpawnStickManPlayer(false, false, false);
        UIManager.instance.mode2PlayerPanel.GetComponent<Mode2PlayerController>().OnStartMode2Player();
    }

    public void OnPauseGame() {

    }

    public void OnResumeGame() {

    }

    public void OnEndLoseGameCampain() {
        // PlayerPrefs.GetInt returns 0 for a missing key, so this counter, like the others below,
        // starts at 1.
        PlayerPrefs.SetInt("PlayModeCampainNTime", PlayerPrefs.GetInt("PlayModeCampainNTime") + 1);
        barrier.gameObject.SetActive(false);
        GameController.instance.countPlay++;
        UIManager.instance.lineHintFire1.gameObject.SetActive(false);
        UIManager.instance.endHintFire1.SetActive(false);
        UIManager.instance.startHintFire1.SetActive(false);
        // The daily bonus opens on the first counted play. On the fifth, the rate panel opens only
        // if the saved IsRate flag is 0 and the panel has not been shown yet.
        if(GameController.instance.countPlay == 1) {
            DailyBonusManager.instance.OnStart();
        } else {
            if(GameController.instance.countPlay == 5) {
                if(PlayerPrefs.GetInt("IsRate") == 0) {
                    if(GameController.instance.isShowRatePanel == false) {
                        UIManager.instance.OpenRatePanel();
                        GameController.instance.isShowRatePanel = true;
                    }
                }
            }
        }
        
        // Stops every boss spawn, boss appearance and teleport coroutine started on this
        // component, before the fighters they use are destroyed.
        StopAllCoroutines();
        UIManager.instance.animBoss.SetActive(false);
        // Destroy takes effect at the end of the frame, so enumerating characterTF while
        // destroying its children still visits each one. Non-boss health bars are returned to the
        // pool through their parent object; boss bars are not recycled here.
        foreach (Transform tf in characterTF) { 
            tf.GetComponent<StickMan>().bow.OnEndGame();                         
            if(tf.GetComponent<StickMan>().healthBar != null) {
                if(tf.GetComponent<StickMan>().isBoss == false) {
                    tf.GetComponent<StickMan>().healthBar.transform.parent.gameObject.Recycle();
                }
            }
            
            Destroy(tf.gameObject);
        }

        // The running score is reset and saved as 0 after a loss.
        GameController.instance.score = 0;
        PlayerPrefs.SetInt("CurScore", GameController.instance.score);
    }

    /// <summary>
    /// Also counts passed levels and clears player 1's fire hints before the board is cleared, then
    /// advances and saves the level.
    /// </summary>
    public void OnEndWinGameCampain() {
        PlayerPrefs.SetInt("PlayModeCampainNTime", PlayerPrefs.GetInt("PlayModeCampainNTime") + 1);
        PlayerPrefs.SetInt("CountPassLevel", PlayerPrefs.GetInt("CountPassLevel") + 1);
        bool isPlayRateApp = true;
        barrier.gameObject.SetActive(false);
        player1.bow.ClearHintFire();
        UIManager.instance.lineHintFire1.gameObject.SetActive(false);
        UIManager.instance.endHintFire1.SetActive(false);
        UIManager.instance.startHintFire1.SetActive(false);
        UIManager.instance.animBoss.SetActive(false);
        GameController.instance.countPlay++;
        StopAllCoroutines();
        // A win with curHp equal to hp counts as an absolute win and shows fxWin; otherwise fxWin
        // is hidden.
        if(player1.curHp == player1.hp) {
            PlayerPrefs.SetInt("WinAbsoluteNTime", PlayerPrefs.GetInt("WinAbsoluteNTime") + 1);
            UIManager.instance.fxWin.SetActive(true);
        } else {
            UIManager.instance.fxWin.SetActive(false);
        }
        foreach (Transform tf in characterTF) { 
            tf.GetComponent<StickMan>().bow.OnEndGame();
            if(tf.GetComponent<StickMan>().healthBar != null) {
                if(tf.GetComponent<StickMan>().isBoss == false) {
                    tf.GetComponent<StickMan>().healthBar.transform.parent.gameObject.Recycle();
                }
            }
            Destroy(tf.gameObject);
        }

        // The level is raised after the fighters are destroyed. The rate prompt is suppressed if
        // the daily bonus opens on the first play, or if the new level passes endLv, which opens
        // the completion panel.
        GameController.instance.level++;
        if(GameController.instance.countPlay == 1) {
            isPlayRateApp = false;
            DailyBonusManager.instance.OnStart();
        }
        if(GameController.instance.level > GameController.instance.endLv) {
            isPlayRateApp = false;
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
        
        // Saved right away, so the raised level is used by the next round's Start and spawns.
        PlayerPrefs.SetInt("Level", GameController.instance.level);
        UIManager.instance.SetLevelTxtMainPanel();
        UIManager.instance.OnWinGameModeCampain(isPlayRateApp);
    }

    /// <summary>
    /// Hides both players' hint objects, offers the daily bonus on the first play, stops coroutines
    /// and destroys the fighters. Unlike the campaign handlers, it does not call bow.OnEndGame or
    /// touch the saved score.
    /// </summary>
    public void OnEndGamePvP() {
        PlayerPrefs.SetInt("PlayMode2PlayerNTime", PlayerPrefs.GetInt("PlayMode2PlayerNTime") + 1);
        barrier.gameObject.SetActive(false);
        UIManager.instance.lineHintFire1.gameObject.SetActive(false);
        UIManager.instance.endHintFire1.SetActive(false);
        UIManager.instance.startHintFire1.SetActive(false);
        UIManager.instance.lineHintFire2.gameObject.SetActive(false);
        UIManager.instance.endHintFire2.SetActive(false);
        UIManager.instance.startHintFire2.SetActive(false);
        GameController.instance.countPlay++;
        if(GameController.instance.countPlay == 1) {
            DailyBonusManager.instance.OnStart();
        }
        
        StopAllCoroutines();
        foreach (Transform tf in characterTF) {
            if(tf.GetComponent<StickMan>().healthBar != null) {
                if(tf.GetComponent<StickMan>().isBoss == false) {
                    tf.GetComponent<StickMan>().healthBar.transform.parent.gameObject.Recycle();
                }
            }
            Destroy(tf.gameObject);
        }
    }

    public void OnRestartGame() {

    }

    #region - Boss -
    /// <summary>
    /// Runs the boss's Teleport coroutine on this component, so StopAllCoroutines in the
    /// end-of-round methods cancels it along with the spawn coroutines.
    /// </summary>
    public void BossTeleport(BossController boss) {
        StartCoroutine(boss.Teleport());
    }
    #endregion
}
