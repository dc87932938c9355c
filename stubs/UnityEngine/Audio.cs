// Stand-in for the Unity engine's AudioClip, AudioSource and AudioListener.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    // Nothing is heard; a source counts as playing from Play until Stop or until its clip has run
    // its length at the source's pitch (for ever when looping).
    public class AudioSource : Behaviour
    {
        bool started;
        float startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public void Play()
        {
            if (clip == null) { started = false; return; }
            started = true;
            startTime = Time.time;
        }

        public void Stop() => started = false;

        public bool isPlaying =>
            started && clip != null && (loop || (Time.time - startTime) * System.Math.Abs(pitch) < clip.length);
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;

        // No sound is mixed here, so the output is silence.
        public static void GetOutputData(float[] samples, int channel) => System.Array.Clear(samples, 0, samples.Length);
    }
}
