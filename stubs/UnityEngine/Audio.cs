/*
 * Stands in for the Unity engine's audio: there is no sound device, so Play prints a line on
 * standard output; the mixer keeps its exposed parameters by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // A blank placeholder clip with a name and a length.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float spread;
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;

        public void Play()
        {
            string group = outputAudioMixerGroup == null ? "" : " on " + outputAudioMixerGroup.name;
            Console.WriteLine($"[audio] {name} plays {clip?.name}{group}");
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
