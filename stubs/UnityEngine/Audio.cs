// Part of the plain stand-in for the Unity engine: sources that play a clip and stop once its length has passed.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        internal float time;

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            time = 0;
        }

        public void Stop() => isPlaying = false;

        internal void Advance(float seconds)
        {
            if (!isPlaying) return;
            time += seconds;
            if (time >= clip.length) isPlaying = false;
        }
    }
}
