// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener), written for this project's
// callers; it is not Unity. Nothing is heard: each play or stop is written as one line naming
// the clip.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string theName)
        {
            name = theName;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            Engine.Output.WriteLine("[sound] play " + clip.name);
        }

        public void Stop()
        {
            Engine.Output.WriteLine("[sound] stop " + clip.name);
        }

        public void PlayOneShot(AudioClip theClip, float theVolumeScale)
        {
            Engine.Output.WriteLine("[sound] play " + theClip.name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
