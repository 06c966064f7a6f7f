/*
 * Every one-shot effect goes through SetAudioHuman, which checks GameController.music before
 * playing a clip on the given source. Update fades in this object's own source while isRunBG is
 * set.
 */
using UnityEngine;

/// <summary>
/// Background music plays on this object's AudioSource; GameController.sound switches it.
/// Effects play only while GameController.music is 1.
/// </summary>
public class SoundAndAudioManager : MonoBehaviour
{
    public static SoundAndAudioManager instance;

    public AudioSource otherSource;

    public AudioClip dongDau, blackListComplete, clickButton, headshot, dead, trungnguoi, keoCung, fire, fireGrowSmall, ice, heal, useShield, spin, openBox, upgrade, endGameLose, endGameWin, endGameDraw, coinAdd, scroll, clickButtonInfoScroll;

    // While isRunBG, the background music fades in over one second as curTime grows.
    public bool isRunBG;
    public float curTime;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        if (isRunBG)
        {
            curTime += Time.deltaTime;
            // The volume tracks the elapsed time directly: if curTime starts at 0.5, the volume is
            // already 0.5 on the first frame and reaches full after another half second.
            GetComponent<AudioSource>().volume = Mathf.Clamp01(curTime);
            if (curTime >= 1f)
            {
                isRunBG = false;
            }
        }
    }

    public void SetSound(AudioSource source)
    {
        // This turns the whole source component on or off rather than changing its volume, so a
        // disabled source stays silent until it is set again.
        source.enabled = GameController.instance.sound == 1;
    }

    public void SetAudio(AudioSource source)
    {
        source.enabled = GameController.instance.music == 1;
    }

    public void SetAudioHuman(AudioSource source, AudioClip clip)
    {
        if (GameController.instance.music == 1)
        {
            source.PlayOneShot(clip);
        }
    }

    public void SetAudioOther(AudioClip clip)
    {
        SetAudioHuman(otherSource, clip);
    }

    /// <summary>
    /// This overload lets a caller play the clip on its own source instead of otherSource, under
    /// the same music check.
    /// </summary>
    public void SetAudioOther(AudioClip clip, AudioSource source)
    {
        SetAudioHuman(source, clip);
    }
}
