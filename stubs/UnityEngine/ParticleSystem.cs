// Stand-in for UnityEngine.ParticleSystem (Unity engine), written for this project: plays are recorded.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        // Host/tests: how many times Play() was called on this system.
        public int playCount { get; private set; }

        public void Play()
        {
            isPlaying = true;
            playCount++;
        }

        public void Stop() { isPlaying = false; }
    }
}
