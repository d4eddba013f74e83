// Stand-in for the Unity engine: audio, looks, UI and events, plainly. Nothing is drawn or heard:
// art is a named object, and each sound that plays is written to the output as a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public int priority = 128;
        public bool isPlaying;
        bool paused;

        void Say(AudioClip sound) => Console.WriteLine("Sound: " + name + " plays " + (sound ? sound.name : "nothing"));

        public void Play()
        {
            isPlaying = true;
            Say(clip);
        }

        public void PlayOneShot(AudioClip sound) => Say(sound);

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (paused) Play();
            paused = false;
        }

        public void Stop() => isPlaying = paused = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name) { this.name = name; }
    }

    public class Animation : Behaviour
    {
        public string playing;

        public void Play(string animation) => playing = animation;
    }

    public class Animator : Behaviour
    {
        public string state;
        // Animation events, each "bool:Message": the message is sent to the object whenever that
        // bool is set true, as the clip it starts would reach the event. A state played by name
        // lasts one clip (1 s); then the bools' clips come back and their events fire once.
        public List<string> events = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        float playedUntil = -1f;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value) Fire(name);
        }

        void Fire(string name)
        {
            foreach (string e in events)
            {
                if (e.StartsWith(name + ":")) gameObject.SendMessage(e.Substring(name.Length + 1), null, SendMessageOptions.DontRequireReceiver);
            }
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void Play(string stateName)
        {
            state = stateName;
            playedUntil = Time.time + 1f;
        }

        internal void Tick()
        {
            if (playedUntil < 0f || Time.time < playedUntil) return;
            playedUntil = -1f;
            state = null;
            foreach (string name in new List<string>(bools.Keys))
            {
                if (bools[name]) Fire(name);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}
