// Stand-in for UnityEngine's AudioSource and AudioClip: no speaker here, so playing prints what would sound.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
            EngineHost.Log("Play sound " + (clip == null ? "(none)" : clip.name) + " on " + name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayOneShot(oneShot, 1f);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            EngineHost.Log("Play sound " + (oneShot == null ? "(none)" : oneShot.name) + " once on " + name);
        }
    }
}
