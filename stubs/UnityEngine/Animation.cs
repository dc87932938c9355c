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

        // The clip starts at time zero and ends at the latest key over all curves.
        public float length
        {
            get
            {
                float hi = 0f;
                foreach (AnimationCurve c in curves)
                {
                    if (c.length == 0) continue;
                    hi = Math.Max(hi, c[c.length - 1].time);
                }
                return hi;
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

        // The playing time in the clip: set to jump there, advancing with Time.time.
        float start;
        public float time { get => Time.time - start; set => start = Time.time - value; }
    }

    // Play starts the clip's state at time zero; it plays (by Time.time) until its time reaches the clip's length, or Stop.
    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationState playing;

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
            state.time = 0f;
            return true;
        }

        public void Stop() => playing = null;

        public bool isPlaying => playing != null && playing.time < playing.length;
    }
}
