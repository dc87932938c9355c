// Stand-in for the Particle Playground package: PlaygroundC (the manager listing the particle
// systems), PlaygroundParticlesC (one system's settings, held; nothing is emitted or drawn) and
// the BRUSHDETAILC enum that the game's brush presets store.
using System.Collections.Generic;
using UnityEngine;

namespace ParticlePlayground
{
    public enum BRUSHDETAILC { Perfect, High, Medium, Low }

    public class PlaygroundC : MonoBehaviour
    {
        public List<PlaygroundParticlesC> particleSystems = new List<PlaygroundParticlesC>();
    }

    public class PlaygroundParticlesC : MonoBehaviour
    {
        public bool emit = true;
        public Vector3 gravity;
        public float scale = 1f;
        public float turbulenceStrength;
    }
}
