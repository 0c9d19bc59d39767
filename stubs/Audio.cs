// Stand-in for Unity's engine: audio (AudioSource, AudioClip, AudioMixer). Nothing is heard; a
// source keeps what it plays and for how long.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip(float length)
        {
            this.length = length;
        }

        // Seconds.
        public float length { get; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip((float)lengthSamples / frequency);
            clip.name = name;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        // True from Play until the clip's length has passed in unscaled time, or until Stop when
        // looping.
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                    return false;
                return loop || Time.unscaledTime - startTime < clip.length;
            }
        }

        // Like Unity, a disabled source or one on an inactive object does not play.
        public void Play()
        {
            if (!isActiveAndEnabled)
                return;
            playing = true;
            startTime = Time.unscaledTime;
            if (clip != null)
                Engine.Sounds.Add(clip);
        }

        public void Stop()
        {
            playing = false;
        }

        // Plays over whatever else plays; it changes neither clip nor isPlaying.
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null && isActiveAndEnabled)
                Engine.Sounds.Add(clip);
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
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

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
