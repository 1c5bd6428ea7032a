// Stand-in for the Unity engine: AudioClip (a named placeholder with a length) and AudioSource (play state, no sound).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    // A non-looping clip plays for its length in real (unscaled) time; a clip of length 0 ends on the next frame.
    public sealed class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private float startedAt;
        private float pausedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || !isActiveAndEnabled)
                {
                    return false;
                }
                float length = clip != null ? clip.length : 0f;
                return loop || Time.unscaledTime - startedAt <= length;
            }
        }

        // As in Unity, a disabled source does not start.
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (playing && !paused)
            {
                paused = true;
                pausedAt = Time.unscaledTime;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                startedAt += Time.unscaledTime - pausedAt;
            }
        }
    }
}
