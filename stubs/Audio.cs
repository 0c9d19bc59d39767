// Stand-in for Unity's engine: audio (AudioSource, AudioClip, AudioMixer). Nothing is heard; a
// source keeps what it plays and for how long.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float clipLength;

        private AudioClip()
        {
        }

        // Seconds.
        public float length
        {
            get { return clipLength; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.clipLength = (float)lengthSamples / frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip currentClip;
        private bool looping;
        private bool playing;
        private float startTime;

        public AudioClip clip
        {
            get { return currentClip; }
            set { currentClip = value; }
        }

        public bool loop
        {
            get { return looping; }
            set { looping = value; }
        }

        // True from Play until the clip's length has passed in unscaled time, or until Stop when
        // looping.
        public bool isPlaying
        {
            get
            {
                if (!playing || currentClip == null)
                {
                    return false;
                }
                return looping || Time.unscaledTime - startTime < currentClip.length;
            }
        }

        // Like Unity, a disabled source or one on an inactive object does not play.
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            playing = true;
            startTime = Time.unscaledTime;
            if (currentClip != null)
            {
                Engine.Sounds.Add(currentClip);
            }
        }

        public void Stop()
        {
            playing = false;
        }

        // Plays over whatever else plays; it changes neither clip nor isPlaying.
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null && isActiveAndEnabled)
            {
                Engine.Sounds.Add(clip);
            }
        }

        // Disabling a source, or deactivating its object, stops it.
        internal override void OnEngineDisable()
        {
            playing = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}
