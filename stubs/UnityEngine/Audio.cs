// Stands in for Unity's AudioClip and AudioSource: a source plays for its clip's length, nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public float time;
        bool playing;
        bool paused;

        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        // from the start, or on from where Pause left it (Unity 4 has no UnPause)
        public void Play()
        {
            if (!paused)
            {
                time = 0;
            }
            paused = false;
            playing = clip != null;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            time = 0;
        }

        // once a frame: time runs at pitch; at the clip's end a looping source wraps, the others stop
        internal static void Tick(float dt)
        {
            foreach (AudioSource a in Engine.Live<AudioSource>())
            {
                if (!a.enabled || !a.isPlaying)
                {
                    continue;
                }
                a.time += dt * a.pitch;
                if (a.time >= a.clip.length)
                {
                    if (a.loop)
                    {
                        a.time %= a.clip.length;
                    }
                    else
                    {
                        a.Stop();
                    }
                }
            }
        }
    }
}
