using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

//Lớp trừu tượng đại diện cho nhân vật người que
public abstract class StickMan : MonoBehaviour
{
    public int ID;//Xác định ID
    public bool isPlayer;//Phải người chơi?
    public bool isBoss;//Là Boss?
    public bool isClick;//Is người chơi đã click 1 lần
    public DirectionFire dirFire;
    public Rigidbody2D[] bodyPart;//Reference lưu các khớp (cụm) của nhân vật.
    public AudioSource audioSource;//Referene âm thanh khi là phiên bản nhân vật 3D
    public StickManAnimation stickManAnimation;//Reference Script thiết lập animation
    public GameObject headParent;
    public GameObject armToBowParent;
    public GameObject armToLineBowUpperParent;
    public GameObject armToLineBowLowerParent;//Reference tay nắm dây cung
    public GameObject armToBowUpperParent;
    public GameObject armToBowLowerParent;
    public GameObject bowParent;//Reference cây cung
    public Vector2 minXAndMinY;//Tọa độ nhỏ nhất
    public Vector2 maxXAndMaxY;//Tọa độ lớn nhất

    [HideInInspector]
    public float r0;//Giới hạn chiều dài của kéo dây cung/Chiều dài của 2 tay
    public bool isMove;//Điều khiển nhân vật di chuyển khi là Boss
    public float speed;//Tốc độ di chuyển
    public bool isDie;//Nhân vật chết?
    public bool isShield;//Đang bật giáp?
    public float hp;//Máu
    public float curHp;//Máu hiện tại
    public bool isFreeze;//Là bắn tên băng?
    public bool isJump;//Đang nhảy ?
    public BowScript bow;//Reference script của cung
    public GameObject helmet;
    private Vector3 dirMove;//direct Di chuyển
    public bool canFire;//Điều khiển khi trúng tên là có thể bắn ngay kế tiếp ?

    #region Item Effect
    public GameObject ice;//Khối nước đá khi trúng tên băng
    public GameObject effectFreeze;//Hiệu ứng đóng băng khi trúng tên băng
    public ParticleSystem effectSmallFire;//Hiệu ứng lửa nhỏ dần khi trúng tên lửa
    public ParticleSystem effectDeadFire;//Hiệu ứng giải phóng lửa khi trúng tên lửa
    public ParticleSystem effectHeal;//Hiệu ứng hồi máu khi dùng item
    public GameObject effectShield;//Hiệu ứng giáp khi dùng item
    #endregion

    public Image healthBar;
    public GameObject prefabHealthBar;//Prefab thanh máu
    public GameObject headShottxt;
    public GameObject prefabHeadShotTxt;
    public GameObject prefabDamageGotTxt;
    public GameObject prefabCoinEffect;
    public Transform effectSmallFireParent;//Hiệu ứng lửa nhỏ dần khi trúng tên lửa
    public Transform effectDeadFireParent;//Hiệu ứng lửa lớn dần khi trúng tên lửa

    private Coroutine effectItem;//Coroutine thực thi hiệu ứng item
    private Coroutine defrostIce;
    public Coroutine animHeathBar;

    private void Awake()
    {
        // Starts at full health; SpawnHealthBar resets curHp to hp again when a bar is created.
        curHp = hp;
        // Distance between the two string-hand joints at load, stored as the pull limit; measured
        // before anything has moved.
        r0 = Vector3.Distance(armToLineBowUpperParent.transform.position, armToLineBowLowerParent.transform.position);
        stickManAnimation = GetComponent<StickManAnimation>();
    }

    public void Start()
    {
        dirMove = Vector3.up;
        canFire = true;
    }

    public void Update()
    {
        if (isMove && !isDie && !isJump)//Boss di chuyển
        {
            Move(Time.deltaTime * speed);
            bow.RenderBowString();
        }
    }

    //Hàm tổng hợp hành động khi nhân vật bắn tên
    public void Active()
    {
        if (isFreeze)//Nếu bị đóng băng khi bắn xong tan băng
        {
            isFreeze = false;
            effectFreeze.SetActive(false);
        }
        for (int i = 0; i < bodyPart.Length; i++)
        {
            bodyPart[i].constraints = RigidbodyConstraints2D.None;
        }
        GetComponent<StickManAnimation>().OnShooting();
        // Each quaternion component of the lower hand's rotation is halved, so the result is not a
        // unit quaternion; it is assigned as it stands.
        armToLineBowUpperParent.transform.localRotation = new Quaternion(armToLineBowLowerParent.transform.localRotation.x / 2, armToLineBowLowerParent.transform.localRotation.y / 2,
            armToLineBowLowerParent.transform.localRotation.z / 2, armToLineBowLowerParent.transform.localRotation.w / 2);
        // The arm bodies become simulated only here, so after a shot or a death the arms go limp
        // under physics.
        armToLineBowLowerParent.GetComponentInChildren<Rigidbody2D>().simulated = true;
        armToLineBowUpperParent.GetComponentInChildren<Rigidbody2D>().simulated = true;
        armToBowLowerParent.GetComponentInChildren<Rigidbody2D>().simulated = true;
        armToBowUpperParent.GetComponentInChildren<Rigidbody2D>().simulated = true;
    }

    //Hàm di chuyển qua lại
    public void Move(float speed)
    {
        // Child 0 is the body that moves; the root transform stays put, and the health bar and
        // popups are placed from this child.
        Vector3 pos = transform.GetChild(0).position;
        // Bounces between minXAndMinY.y and maxXAndMaxY.y; the x limits are not used here.
        if (pos.y <= minXAndMinY.y)
        {
            dirMove = Vector3.up;
        }
        else if (transform.GetChild(0).position.y >= maxXAndMaxY.y)
        {
            dirMove = Vector3.down;
        }
        // The speed argument is already scaled by deltaTime, so this is units per frame.
        transform.GetChild(0).Translate(dirMove * speed);
    }

    //Trúng tên thường
    public virtual void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
    {
        if (bodyPart.Equals("Head"))//Tên trúng đầu
        {
            effectHead.gameObject.SetActive(true);
            effectHead.Play();
            // PvP headshot tally: which counter goes up depends on the victim's side of x = 0 and
            // on which control value is active; at exactly x = 0 neither counter changes.
            if (GameController.instance.modePlay == Mode.PvP)
            {
                if ((transform.position.x < 0 && GameController.instance.control == 0) || (transform.position.x > 0 && GameController.instance.control == 1))
                {
                    GameController.instance.headShot2++;//Tăng attack 2
                }
                else if ((transform.position.x < 0 && GameController.instance.control == 1) || (transform.position.x > 0 && GameController.instance.control == 0))
                {
                    GameController.instance.headShot1++;//Tăng attack 1
                }
            }
            SpawnHeadShot();
            float hpBefore = curHp;
            // A head hit costs double, e.g. damage 3 removes 6 hp.
            curHp -= damage * 2f;
            if (!isPlayer)
            {
                ShakeCamera.instance.Shake(0.2f, 0.1f, angle);
                // The popup shows the hp actually lost, times 10 and rounded, e.g. 6 hp lost shows
                // "-60".
                SpawnDamageGotTxt(Color.yellow, hpBefore - curHp);
            }
            // Once the game has ended the player cannot drop to zero or below; hp is left at 1.
            if (Manager.instance.isEndGame && isPlayer && curHp <= 0)
            {
                curHp = 1;
            }
        }
        else//Trúng thân trước
        {
            effectBody.gameObject.SetActive(true);
            effectBody.Play();
            float hpBefore = curHp;
            curHp -= damage;
            if (!isPlayer)
            {
                SpawnDamageGotTxt(Color.white, hpBefore - curHp);
            }
            if (Manager.instance.isEndGame && isPlayer && curHp <= 0)
            {
                curHp = 1;
            }
        }
        // Animated drain; the coroutine only lowers the bar, so a heal never goes through here.
        SetHealthBar(true);
        // The death steps run once, on the first hit that leaves hp at zero or below.
        if (curHp <= 0 && !isDie)//Nhân vật chết
        {
            isDie = true;
            ReleaseBow();//Giải tỏa nây cung
            Active();//Hàm tổng hợp hành dộng khi nhân vật bắn tên
            if (bodyPart.Equals("Head"))
            {
                SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.headshot);
            }
            else
            {
                SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.dead);
            }
        }
        else
        {
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.trungnguoi);
        }
    }
    public virtual void CaculateBonus(string bodyPart)
    {}
    //Trúng bom
    public virtual void GetBomb(float damage)
    {
        curHp -= damage;
        // Only bosses show a popup for bomb damage; the value shown is the damage passed in, not
        // clamped to remaining hp.
        if(isBoss)
        {
            SpawnDamageGotTxt(Color.white, damage);
        }
        // Same end-game rule as GetHit: the player is kept at 1 hp.
        if (Manager.instance.isEndGame && isPlayer && curHp <= 0)
        {
            curHp = 1;
        }
        SetHealthBar(true);
        // The isDie check keeps a second blast from running the death steps twice.
        if (curHp <= 0 && !isDie)
        {
            isDie = true;
            ReleaseBow();
            Active();
        }
    }

    //Tạo health bar
    public void SpawnHealthBar()
    {
        curHp = hp;
        GameObject obj = prefabHealthBar.Spawn(UIManager.instance.canvas);
        // Scaled for the UI canvas; the bar sits 3 units below body child 0.
        obj.transform.localScale = new Vector3(0.5f, 0.6f, 1);
        SetPostionHealthBar(obj);
        healthBar = obj.transform.GetChild(0).GetComponent<Image>();
        obj.GetComponent<HeathBar>().stickMan = transform.GetComponent<StickMan>();
        SetHealthBar(false);
    }
    //Thiết lập vị trí Health bar
    public void SetPostionHealthBar(GameObject obj)
    {
        obj.transform.position = new Vector3(transform.GetChild(0).position.x, transform.GetChild(0).position.y - 3, 0);
    }

    //Thiết lập % máu của health bar
    public void SetHealthBar(bool isRunAnim)
    {
        if (healthBar != null)
        {
            if (!isRunAnim)
            {
                // fillAmount = curHp / hp, e.g. 7 of 10 gives 0.7; hp must not be zero.
                healthBar.fillAmount = curHp / hp;
            }
            else
            {
                animHeathBar = StartCoroutine(SetAnimHealthBar());
            }
        }
    }

    public IEnumerator SetAnimHealthBar()
    {
        // Steps down by 0.1 every 0.02 s and finishes exactly on the target ratio, e.g. from 1.0
        // to 0.45 it takes six steps.
        while (healthBar != null && healthBar.fillAmount > curHp / hp)
        {
            if (healthBar.fillAmount - 0.1f < (curHp / hp))
            {
                healthBar.fillAmount = curHp / hp;
            }
            else
            {
                healthBar.fillAmount -= 0.1f;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void SpawnHeadShot()
    {
        GameObject obj = prefabHeadShotTxt.Spawn(UIManager.instance.canvas);
        // The popup's sound plays only when music is set to 1.
        if (GameController.instance.music == 1)
        {
            obj.GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            obj.GetComponent<AudioSource>().enabled = false;
        }
        obj.transform.localScale = new Vector3(0.05f, 0.05f, 1);
        if (dirFire == DirectionFire.Left)
        {
            obj.transform.position = new Vector3(transform.GetChild(0).position.x - 3.5f, transform.GetChild(0).position.y + 3, 0);
        }
        else
        {
            obj.transform.position = new Vector3(transform.GetChild(0).position.x + 3.5f, transform.GetChild(0).position.y + 3, 0);
        }
        obj.GetComponent<TweenUI>().OnStart(1);
        headShottxt = obj;
    }

    public void SpawnDamageGotTxt(Color color, float dame)
    {
        GameObject obj = prefabDamageGotTxt.Spawn(UIManager.instance.canvas);
        obj.transform.localScale = new Vector3(0.05f, 0.05f, 1);
        float randomPosX = UnityEngine.Random.Range(-1f, 1f);
        float randomPosY = UnityEngine.Random.Range(-0.3f, 0.3f);

        if (dirFire == DirectionFire.Left)
        {
            obj.transform.position = new Vector3(transform.GetChild(0).position.x + randomPosX, transform.GetChild(0).position.y + randomPosY, 0);
        }
        else
        {
            obj.transform.position = new Vector3(transform.GetChild(0).position.x + randomPosX, transform.GetChild(0).position.y + randomPosY, 0);
        }
        obj.GetComponent<Text>().color = color;
        // Damage is shown times 10, e.g. 0.55 shows "-6" after rounding.
        obj.GetComponent<Text>().text = "-" + Mathf.RoundToInt(dame * 10f);
        obj.GetComponent<TweenUI>().OnStart(3f);

        int randomX = 0;
        int randomY = 0;

        if (dirFire == DirectionFire.Left)
        {
            randomX = UnityEngine.Random.Range(4, 8);
        }
        else
        {
            // With int Range the max is exclusive, so for reversed bounds this returns values in
            // -7..-4.
            randomX = UnityEngine.Random.Range(-4, -8);
        }
        randomY = UnityEngine.Random.Range(15, 20);
        obj.GetComponent<Rigidbody2D>().velocity = new Vector2(randomX, randomY);
    }

    public void SpawnCoinEffect(int coinAdd)
    {
        for (int i = 0; i < coinAdd; i++)
        {
            // One coin object is spawned per coin; zero or a negative count spawns none.
            GameObject obj = prefabCoinEffect.Spawn(Manager.instance.poolTF);
            obj.transform.position = transform.GetChild(0).position;
            int randomX = 0;
            int randomY = 0;
            if (dirFire == DirectionFire.Left)
            {
                // Coins fly away from the way the fighter faces; int Range here gives -59..-31.
                randomX = UnityEngine.Random.Range(-30, -60);
            }
            else
            {
                randomX = UnityEngine.Random.Range(30, 60);

            }
            randomY = UnityEngine.Random.Range(50, 70);
            obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(randomX, randomY));
            obj.GetComponent<CoinEffect>().OnStartInGame(1);
        }
    }

    //Phương thức thực hiện thả dây cung
    public void ReleaseBow()
    {
        StartCoroutine(bow.ReleaseBow());
    }

    public abstract IEnumerator DestroyGameObject();

    public void ModifyFollowControl()
    {

    }

    public void Die()
    {
        StartCoroutine(DestroyGameObject());
    }

    //Phương thức thực thi khi trúng tên lửa
    public void GetFireArrow(float timeDie)
    {
        if (effectSmallFire == null)
        {
            effectSmallFire = Instantiate(Manager.instance.effectSmallFire, effectSmallFireParent).GetComponent<ParticleSystem>();
        }
        effectSmallFire.gameObject.SetActive(true);
        effectSmallFire.Play();
        SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.fireGrowSmall);
        StartCoroutine(ActiveFire(timeDie));
    }

    //Giảm dần máu sau khi tên lửa biến mất
    public IEnumerator ActiveFire(float timeDie)
    {
        // 100 ticks 0.02 s apart, about 2 s in all. Bosses lose timeDie in total, e.g. timeDie 5
        // costs 0.05 per tick; everyone else loses 0.011 per tick, 1.1 in total.
        for (int i = 0; i < 100; i++)
        {
            if ((!isPlayer && !isBoss) || isPlayer)
            {
                curHp -= 0.011f;
            }
            else
            {
                curHp -= timeDie / 100;
            }
            // On reaching zero the loop ends before the last bar update, so the bar may still show
            // a small remainder.
            if (curHp <= 0)
            {
                break;
            }
            SetHealthBar(false);
            yield return new WaitForSeconds(0.02f);
        }
        //Dừng phun lửa nhỏ dần
        effectSmallFire.Stop();
        // Same end-game rule as GetHit: the player is kept at 1 hp, so neither the dying fire nor
        // the death branch below runs.
        if (Manager.instance.isEndGame && isPlayer && curHp <= 0)
        {
            curHp = 1;
        }
        //Bắt đầu phun lửa lớn dần
        if (curHp <= 0)
        {
            if (effectDeadFire == null)
            {
                effectDeadFire = Instantiate(Manager.instance.effectBigFire, effectDeadFireParent).GetComponent<ParticleSystem>();
            }
            effectDeadFire.gameObject.SetActive(true);
            effectDeadFire.Play();
            SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.fireGrowSmall);
        }
        if (!isDie && curHp <= 0)
        {
            isDie = true;
            ReleaseBow(); //Giải tỏa nây cung
            Active();//Hàm tổng hợp hành dộng khi nhân vật bắn tên
            CaculateBonus("Torso");
            // Impulse on body part 1 knocks the body sideways; the direction follows the active
            // control value, not this fighter's facing.
            if (GameController.instance.control == 0)
            {
                bodyPart[1].AddForce(new Vector2(45, 10), ForceMode2D.Impulse);
            }
            else
            {
                bodyPart[1].AddForce(new Vector2(-45, 10), ForceMode2D.Impulse);
            }
            // Only non-bosses give back their health bar to the pool here.
            if (!isBoss)
            {
                healthBar.transform.parent.gameObject.Recycle();
            }
        }
        yield return null;
    }

    //Phương thức thực thi khi trúng tên băng
    public void GetIceArrow(float timeFreeze)
    {
        isFreeze = true;
        SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.ice);
        effectFreeze.SetActive(true);
        // A second ice hit restarts the timer, so the fighter stays frozen for the full new time.
        if (defrostIce != null)
        {
            StopCoroutine(defrostIce);
        }
        defrostIce = StartCoroutine(DefrostIce(timeFreeze));
    }

    //Phương thức tan băng
    public IEnumerator DefrostIce(float timeFreeze)
    {
        yield return new WaitForSeconds(timeFreeze);
        isFreeze = false;
        effectFreeze.SetActive(false);
    }

    #region Hàm thực thi item
    public void GetHealItem(bool isRevive)
    {
        if (!isDie)
        {
            // A revive heals for free; otherwise a stocked item is used first, then 100 gold, and
            // with neither the call does nothing.
            if (!isRevive)
            {
                if (GameController.instance.heal > 0)
                {
                    GameController.instance.heal--;
                    UIManager.instance.SetHealTxtModeCampain();
                    UIManager.instance.SetShieldTxtModeCampain();
                    PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                    if (isPlayer)
                    {
                        PlayerPrefs.SetInt("UseNHeal", PlayerPrefs.GetInt("UseNHeal") + 1);
                    }
                }
                else if (GameController.instance.gold >= 100)
                {
                    // Gold is taken through the coin panel effect with -100; the heal count is not
                    // changed in this branch.
                    StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(-100, false));
                    UIManager.instance.SetHealTxtModeCampain();
                    UIManager.instance.SetShieldTxtModeCampain();
                    if (isPlayer)
                    {
                        PlayerPrefs.SetInt("UseNHeal", PlayerPrefs.GetInt("UseNHeal") + 1);
                    }
                }
                else
                {
                    return;
                }
            }
            if (isPlayer)
            {
                // The player is healed to full; others gain 5 hp, capped at hp and never lowered.
                curHp = hp;
            }
            else
            {
                curHp = Mathf.Clamp(curHp + 5, curHp, hp);
            }
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.heal);
            SetHealthBar(false);
            effectHeal.gameObject.SetActive(true);
            effectHeal.Play();
        }
    }

    public void GetShieldItem(float timeWait, bool isRevive)
    {
        if (!isDie)
        {
            if (!isRevive)
            {
                if (GameController.instance.shield > 0)
                {
                    GameController.instance.shield--;
                    UIManager.instance.SetShieldTxtModeCampain();
                    UIManager.instance.SetHealTxtModeCampain();
                    PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                    if (isPlayer)
                    {
                        PlayerPrefs.SetInt("UseNShield", PlayerPrefs.GetInt("UseNShield") + 1);
                    }
                }
                else if (GameController.instance.gold >= 100)
                {
                    StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(-100, false));
                    UIManager.instance.SetShieldTxtModeCampain();
                    UIManager.instance.SetHealTxtModeCampain();
                    if (isPlayer)
                    {
                        PlayerPrefs.SetInt("UseNShield", PlayerPrefs.GetInt("UseNShield") + 1);
                    }
                }
                else
                {
                    return;
                }
            }
            isShield = true;
            effectShield.SetActive(true);
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.useShield);
            // Stopping the old timer lets a new shield restart the full duration instead of being
            // switched off early by the previous one.
            if (effectItem != null)
            {
                StopCoroutine(effectItem);
            }
            effectItem = StartCoroutine(DeactiveShield(timeWait));
        }
    }

    //Coroutine thiết lập hiệu ứng giáp(Chống lại 1 mũi tên)
    public IEnumerator DeactiveShield(float timeWait)
    {
        // The shield stays for timeWait seconds and is then cleared whether or not it was used.
        yield return new WaitForSeconds(timeWait);
        isShield = false;
        effectShield.SetActive(false);
    }
    #endregion
}
