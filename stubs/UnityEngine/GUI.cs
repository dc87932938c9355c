// Stand-in for the Unity engine's immediate-mode GUI.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> pressed = new List<string>();
        static string typed;

        // For the host part: a player's click on the button with this label, answered once by
        // the next Button call that draws it.
        public static void PressButton(string text) => pressed.Add(text);

        // For the host part: text a player types, taken by the next TextField drawn.
        public static void TypeText(string text) => typed = text;

        public static bool Button(Rect position, string text) => pressed.Remove(text);

        // The field keeps its text unless the player typed something since it was last drawn.
        public static string TextField(Rect position, string text)
        {
            string result = typed ?? text;
            typed = null;
            return result;
        }
    }
}
