/*
 * Animates a dropped coin. It falls under physics for two seconds, then physics is switched off
 * and it shrinks while homing toward the gold counter. On arrival it has UIManager add coinAdded
 * and play the gold effect, resets its scale and returns to the pool through Recycle.
 * OnStartInGame must run on every reuse, since it resets the flags, physics and speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CoinEffect : MonoBehaviour
{
    public float minSpeed;
    public float maxSpeed;
    float speed;
    public Transform targetCoinIngame;

    [HideInInspector]
    public SpriteRenderer spriteRenderer;

    public int coinAdded;

    Rigidbody2D rigid;

    [SerializeField]
    bool isRun;

    bool isDecreaseSpeed;

    void Awake()
    {
        // Cached in Awake so OnStartInGame can use rigid even before Start has run.
        spriteRenderer = GetComponent<SpriteRenderer>();
        rigid = GetComponent<Rigidbody2D>();
    }

    public void OnStartInGame(int coinAdded)
    {
        isRun = false;
        isDecreaseSpeed = false;
        rigid.simulated = true;
        this.coinAdded = coinAdded;
        // A random speed per coin makes a burst of coins arrive staggered.
        speed = Random.Range(minSpeed, maxSpeed);
        StartCoroutine(EndTween());
    }

    public IEnumerator EndTween()
    {
        yield return new WaitForSeconds(2);
        rigid.simulated = false;
        yield return new WaitForSeconds(0.25f);
        // The shrink runs alongside the homing, which begins once isRun is set.
        transform.DOScale(new Vector3(0.2f, 0.2f, 1f), 1.5f).SetEase(Ease.InOutSine);
        isRun = true;
    }

    void Start()
    {
        targetCoinIngame = UIManager.instance.goldMainPanel;
    }

    void Update()
    {
        if (isRun)
        {
            float distance = Vector2.Distance(transform.position, targetCoinIngame.position);
            if (distance <= 0.1f)
            {
                UIManager.instance.RunEffectGold(coinAdded, false);
                transform.localScale = Vector3.one;
                UIManager.instance.goldEffectMainPanel.gameObject.SetActive(true);
                UIManager.instance.goldEffectMainPanel.Play();
                // Kills the shrink tween so it cannot keep scaling the object after it is reset
                // and pooled.
                transform.DOKill(false);
                gameObject.Recycle();
            }
            else
            {
                // Dividing the step by distance gives roughly constant speed. At speed 5, a 60 fps
                // frame and distance 2, t ≈ 0.042 and the coin moves about 0.083 units. Near the
                // target t exceeds 1, and Lerp clamps it so the coin lands exactly on the target.
                transform.position = Vector2.Lerp(transform.position, targetCoinIngame.position, (Time.deltaTime * speed) / distance);
            }
        }
    }
}
