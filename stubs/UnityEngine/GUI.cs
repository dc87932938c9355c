// Stand-in for the Unity engine's immediate-mode GUI.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> pressed = new List<string>();

        // For the host part: a player's click on the button with this label, answered once by
        // the next Button call that draws it.
        public static void PressButton(string text) => pressed.Add(text);

        public static bool Button(Rect position, string text) => pressed.Remove(text);

        // Nothing is typed here, so the field keeps its text.
        public static string TextField(Rect position, string text) => text;
    }
}
