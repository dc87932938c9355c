// Stand-in for the Unity engine's legacy Animation, AnimationClip, AnimationState and WrapMode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1 }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationCurve> curves = new List<AnimationCurve>();

        public WrapMode wrapMode { get; set; }

        // Copies of the curves are kept (later edits to a curve do not reach the clip), not applied to the object.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            if (curve != null) curves.Add(new AnimationCurve(curve.keys));
        }

        // From the earliest key to the latest over all curves.
        public float length
        {
            get
            {
                float lo = float.MaxValue, hi = float.MinValue;
                foreach (AnimationCurve c in curves)
                {
                    if (c.length == 0) continue;
                    lo = Math.Min(lo, c[0].time);
                    hi = Math.Max(hi, c[c.length - 1].time);
                }
                return hi < lo ? 0f : hi - lo;
            }
        }
    }

    public class AnimationState
    {
        public AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }

        public AnimationClip clip { get; }
        public string name { get; }
        public WrapMode wrapMode { get; set; }
        public float length => clip.length;
    }

    // Plays for the clip's length from Play (by Time.time) until then or Stop.
    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationState playing;
        float startTime;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
        }

        public void RemoveClip(AnimationClip clip)
        {
            if (playing != null && ReferenceEquals(playing.clip, clip)) playing = null;
            states.RemoveAll(s => ReferenceEquals(s.clip, clip));
        }

        public bool Play()
        {
            AnimationState state = clip == null ? null : states.Find(s => ReferenceEquals(s.clip, clip));
            if (state == null) return false;
            playing = state;
            startTime = Time.time;
            return true;
        }

        public void Stop() => playing = null;

        public bool isPlaying => playing != null && Time.time - startTime < playing.length;
    }
}
