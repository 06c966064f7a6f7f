/*
 * Holds one-off DOTween effects for a UI or world object, selected by flags set in the Inspector.
 * OnEnable puts the object in its starting state, and Start begins a looping side-to-side drift.
 * Scale-in, pulse and blink effects are started from outside and run until they finish or are
 * killed.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenUI : MonoBehaviour
{
    public bool isScale;
    public bool isScaleUpdate;
    public bool isMove;

    public bool isPingPongRotate;

    public bool isTweenAlpha;
    public bool isPingPongMove;
    public bool isLeft;

    [Header("EffectTxt")] public float timeTweenY;
    public float timeEndTween;
    
    /// <summary>
    /// Runs on every enable, so pooled objects start again at zero scale, or at the local origin
    /// when drifting.
    /// </summary>
    void OnEnable()
    {
        if (isScale)
        {
            transform.localScale = Vector3.zero;
        }
        else if (isPingPongMove)
        {
            transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Grows from zero to full size while rising 0.5 units over timeTweenY, then returns the object
    /// to its pool after timeWait. Nothing happens unless isScale is set.
    /// </summary>
    public void OnStart(float timeWait)
    {
        if (isScale)
        {
            transform.DOScale(Vector3.one, timeTweenY).SetEase(Ease.Linear);
            transform.DOMoveY(transform.position.y + 0.5f, timeTweenY).SetEase(Ease.Linear);
            StartCoroutine(EndTween(timeWait));
        }
    }

    public void OnStartScaleUpdate()
    {
        transform.localScale = Vector3.one;
        // Loops of -1 repeat forever, so the pulse lasts until OnEndScaleUpdate kills it.
        transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    public void OnStartScaleUpdateWatchAds()
    {
        transform.localScale = Vector3.one;
        transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    public void OnEndScaleUpdate()
    {
        // Kills without completing, then sets the scale to 1 directly so the pulse does not stop
        // part way through.
        transform.DOKill(false);
        transform.localScale = Vector3.one;
    }

    public void OnEndScaleUpdateWatchAds()
    {
        transform.DOKill(false);
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Start runs only once, so the drift is not restarted on later enables. It moves to x -10 or x
    /// 5 and back, 2 s each way.
    /// </summary>
    private void Start()
    {
        if (isPingPongMove)
        {
            if (isLeft)
            {
                transform.DOLocalMoveX(-10, 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
            else
            {
                transform.DOLocalMoveX(5, 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
        }
    }

    public void OnStartTweenColor()
    {
        transform.GetComponent<Image>().DOKill();
        // 12 yoyo loops of 0.1 s blink for 1.2 s and end on the starting colour. OnComplete then
        // forces the image to white.
        transform.GetComponent<Image>().DOColor(new Color(1f, 1f, 1f, 0.3f), 0.1f).SetLoops(12, LoopType.Yoyo)
            .SetEase(Ease.Linear).OnComplete(OnCompleteTweenColor);
    }

    public void OnCompleteTweenColor()
    {
        transform.GetComponent<Image>().color = Color.white;
    }

    public IEnumerator EndTween(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);
        transform.gameObject.Recycle();
    }
}
