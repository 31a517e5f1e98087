// Stand-in for the Unity engine (UnityEngine): Animation with named clips that loop or end, and
// AudioSource playing clips in time; no sound device is used.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once, Loop }

    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public float speed = 1;
        internal float time;
        internal AnimationClip clip;
        internal bool playing;
    }

    /// <summary>One clip plays at a time; clips that do not loop stop after length / speed.</summary>
    public class Animation : Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { clip = clip };
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
        public bool isPlaying => states.Values.Any(s => s.playing);
        public bool IsPlaying(string name) => this[name]?.playing == true;

        /// <summary>Stops the others; a clip that is already playing goes on without rewinding.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState other in states.Values) other.playing &= other == s;
            if (!s.playing) s.time = 0;
            return s.playing = true;
        }

        public void CrossFade(string animation) => Play(animation);

        public void Stop()
        {
            foreach (AnimationState s in states.Values) s.playing = false;
        }

        void Update()
        {
            foreach (AnimationState s in states.Values)
                if (s.playing && (s.time += Time.deltaTime * s.speed) >= s.clip.length && s.clip.wrapMode != WrapMode.Loop)
                    s.playing = false;
        }

        internal override Component CloneFor(GameObject go)
        {
            Animation a = (Animation)base.CloneFor(go);
            a.states = new Dictionary<string, AnimationState>();
            foreach (var kv in states) a.AddClip(kv.Value.clip, kv.Key);
            return a;
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Plays its clip in unscaled time; a clip that does not loop stops at its end.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            time = 0;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        public void Pause() => isPlaying = false;

        void Update()
        {
            if (!isPlaying || clip == null || (time += Time.unscaledDeltaTime * pitch) < clip.length) return;
            if (loop) time -= clip.length;
            else Stop();
        }
    }
}
