// Stand-in for the Unity engine's Animator and audio (AudioSource, AudioClip, AudioListener,
// AudioMixer, AudioMixerGroup). Nothing is drawn or heard: the Animator keeps the triggers and bools
// set and sends the animation events the host gave a trigger; a sound that plays is written to the
// log with its clip's name, unless its mixer level is muted (-80 dB) or the listener is at 0.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>
        /// A method sent as a message to this object when time seconds have run after the trigger,
        /// as a clip's animation event is.
        /// </summary>
        [Serializable]
        public class AnimationEvent
        {
            public string trigger;
            public float time;
            public string method;
        }

        public List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>
        /// The triggers set, in order, and how many times the state was restarted.
        /// </summary>
        public readonly List<string> triggers = new List<string>();
        public int restarts;

        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly List<AnimationEvent> pending = new List<AnimationEvent>();

        public bool isInitialized { get { return enabled && gameObject.activeInHierarchy; } }

        public void AddEvent(string trigger, float time, string method)
        {
            events.Add(new AnimationEvent { trigger = trigger, time = time, method = method });
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            foreach (AnimationEvent e in events.FindAll(e => e.trigger == name))
            {
                pending.Add(new AnimationEvent { trigger = name, time = e.time, method = e.method });
            }
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        /// <summary>
        /// Sets the state's time; the default, negative infinity, leaves a playing state where it is.
        /// </summary>
        public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            if (!float.IsNegativeInfinity(fixedTime)) restarts++;
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationEvent e in pending.ToArray())
            {
                e.time -= deltaTime;
                if (e.time <= 1e-5f)
                {
                    pending.Remove(e);
                    Host.SendMessage(gameObject, e.method);
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool ignoreListenerVolume;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float spatialBlend;
        public AudioMixerGroup outputAudioMixerGroup;

        private bool playing;
        private float startedAt;

        public bool isPlaying
        {
            get { return playing && (loop || Time.realtimeSinceStartup - startedAt < (clip ? clip.length : 0f)); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
            Sound(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Sound(clip);
        }

        private void Sound(AudioClip sound)
        {
            bool listenerOn = ignoreListenerVolume || AudioListener.volume > 0f;
            if (sound && listenerOn && (outputAudioMixerGroup == null || !outputAudioMixerGroup.Muted))
            {
                Debug.Log("[sound] " + sound.name);
            }
        }
    }

    namespace Audio
    {
        public class AudioMixer : Object
        {
            private readonly Dictionary<string, float> values = new Dictionary<string, float>();

            public bool SetFloat(string name, float value)
            {
                values[name] = value;
                return true;
            }

            public bool GetFloat(string name, out float value)
            {
                return values.TryGetValue(name, out value);
            }
        }

        public class AudioMixerGroup : Object
        {
            public AudioMixer audioMixer;

            /// <summary>
            /// The mixer's exposed parameter that sets this group's level.
            /// </summary>
            public string volumeParameter;

            internal bool Muted
            {
                get
                {
                    float level;
                    return audioMixer.GetFloat(volumeParameter, out level) && level <= -80f;
                }
            }
        }
    }
}
