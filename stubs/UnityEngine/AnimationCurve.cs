// Stand-in for the Unity engine's AnimationCurve and Keyframe.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> list = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => list.ToArray();
            set
            {
                list.Clear();
                if (value != null) list.AddRange(value);
                list.Sort((p, q) => p.time.CompareTo(q.time));
            }
        }

        public int length => list.Count;
        public Keyframe this[int index] => list[index];

        // Keys stay sorted by time; a key at a time already taken is refused with -1.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < list.Count && list[i].time < key.time) i++;
            if (i < list.Count && list[i].time == key.time) return -1;
            list.Insert(i, key);
            return i;
        }

        public void RemoveKey(int index) => list.RemoveAt(index);

        // Linear between keys, held at the end values outside them.
        public float Evaluate(float time)
        {
            int n = list.Count;
            if (n == 0) return 0f;
            if (time <= list[0].time) return list[0].value;
            if (time >= list[n - 1].time) return list[n - 1].value;
            int i = 1;
            while (list[i].time < time) i++;
            Keyframe a = list[i - 1], b = list[i];
            return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
        }
    }
}
