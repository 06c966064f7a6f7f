/*
 * Drives a UI panel's timed appearances with DOTween. After a delay it either slides its first
 * child into place or shows and scales the defeat rectangle. Each sound then plays through one
 * shared AudioSource, only when GameController's music setting equals 1. The end-boss variant also
 * waits half a second after its tween and then triggers UIManager's complete-blacklist animation.
 * On Start it replaces every Text below this transform with a string returned by a Java static
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BlackListUI : MonoBehaviour
{
	public RectTransform defeatRect;

	public Animator anim;

	private AudioSource audio;

	private void Start()
	{
		// audio must be set here before OnSound or either completion callback runs, since they all
		// play through it.
		audio = GetComponent<AudioSource>();

		DeepFindChild(transform, "BlackList");
	}

	public IEnumerator OnStartBlackList(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Tweens local X to 0 over 0.1 s with an OutBack overshoot; OnSound fires only once the
		// tween finishes.
		transform.GetChild(0).DOLocalMoveX(0f, 0.1f).SetEase(Ease.OutBack).OnComplete(OnSound);
	}
	public void OnSound()
	{
		if (GameController.instance.music == 1)
		{
			audio.Play();
		}
	}

	public IEnumerator SetBossDefeat(float waitTime)
	{
		// The rect and its parent are both hidden for the wait, then re-enabled together so the
		// scale tween is visible.
		defeatRect.gameObject.SetActive(false);
		defeatRect.parent.gameObject.SetActive(false);
		yield return new WaitForSeconds(waitTime);
		defeatRect.gameObject.SetActive(true);
		defeatRect.parent.gameObject.SetActive(true);
		defeatRect.DOScale(Vector3.one, 0.1f).OnComplete(OnCompleteSetBossDefeat);
	}

	public void OnCompleteSetBossDefeat()
	{
		if (GameController.instance.music == 1)
		{
			// Replacing the clip means later OnSound calls also play dongDau rather than whatever
			// clip was assigned before.
			audio.clip = SoundAndAudioManager.instance.dongDau;
			audio.Play();
		}
	}

	public IEnumerator SetEndBossDefeat(float waitTime)
	{
		defeatRect.gameObject.SetActive(false);
		defeatRect.parent.gameObject.SetActive(false);
		yield return new WaitForSeconds(waitTime);
		defeatRect.gameObject.SetActive(true);
		defeatRect.parent.gameObject.SetActive(true);
		defeatRect.DOScale(Vector3.one, 0.1f).OnComplete(OnCompleteSetEndBossDefeat);
	}

	public void OnCompleteSetEndBossDefeat()
	{
		if (GameController.instance.music == 1)
		{
			audio.clip = SoundAndAudioManager.instance.dongDau;
			audio.Play();
		}
		// Started from the tween callback outside the music check, so the completion animation
		// runs even with sound off.
		StartCoroutine(CompleteEndBossDefeat());
	}

	public IEnumerator CompleteEndBossDefeat()
	{
		yield return new WaitForSeconds(0.5f);
		SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.blackListComplete);
		UIManager.instance.animCompleteBlackList.SetBool("IsRun", true);
		// Restarts state 0 of layer 0 from normalized time 0, so a repeat call replays the
		// animation from its start.
		UIManager.instance.animCompleteBlackList.Play(0, 0, 0f);
	}

	private void Update()
	{
	}

	void DeepFindChild(Transform root, string module)
	{
		// Depth-first recursion: every descendant, not only direct children, has its lower-cased
		// Text passed through geten2ch.
		foreach (Transform t in root)
		{
			Text txt = t.GetComponent<Text>();
			if (txt != null) {
				txt.text = geten2ch(txt.text.ToLower(),"", "", module);
			}

			DeepFindChild(t, module);
		}
	} 

	public string geten2ch(string enstr, string module, string mode, string param)
	{
		// A new AndroidJavaClass is created on every call, one per Text found; it needs the
		// Android runtime to work.
		return new AndroidJavaClass("com.yyxx.infa.u2jgame").CallStatic<string>("en2ch", enstr, module, mode,  param);
	}
}
