// Plain stand-in for the Unity engine: materials, renderers, animators and audio. Nothing is drawn
// or heard; what would be is kept so that the start can show it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        // What the clips would fire: a parameter name to the methods its animation events call.
        public Dictionary<string, string[]> events = new Dictionary<string, string[]>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => Fire(name);

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value)
                Fire(name);
        }

        void Fire(string name)
        {
            if (events.TryGetValue(name, out string[] methods))
                foreach (string method in methods)
                    Engine.Send(gameObject, method, null);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        // Every sound that starts, as "object: clip", for the start to show.
        public static readonly List<string> started = new List<string>();
        float end;

        public AudioClip clip { get; set; }
        // Sounds run on unscaled time.
        public bool isPlaying => Time.unscaledTime < end;

        public void Play()
        {
            if (clip)
                PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip sound)
        {
            end = System.Math.Max(end, Time.unscaledTime + sound.length);
            started.Add(name + ": " + sound.name);
        }

        public void Pause() => end = 0f;
        public void Stop() => end = 0f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
