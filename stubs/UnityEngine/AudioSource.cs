// Stand-in for UnityEngine.AudioSource (Unity engine), written for this project: plays are recorded, nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // Host/tests: every clip played (Play or PlayOneShot) by an enabled source on an active object, in order.
        public static readonly List<AudioClip> playedClips = new List<AudioClip>();

        public AudioClip clip;
        public float volume = 1f;

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip clip)
        {
            if (enabled && gameObject.activeInHierarchy) playedClips.Add(clip);
        }
    }
}
