// Stand-in for the screen fade the game builds on Prime31 TransitionKit: a plain holder of the
// fade settings (nothing is drawn). It also gives the namespace Prime31.TransitionKit that the
// game's scripts import.
using UnityEngine;

namespace Prime31.TransitionKit
{
    public class GigabitFadeTransition
    {
        public float duration = 0.5f;
        public Color fadeToColor = Color.black;
        public bool isStillLoading;
        public bool startFaded;
    }
}
