// Stand-in for Unity's IMGUI: nothing is drawn; GUI.Button answers true only for a label that the
// host clicked (Host.ClickGui). Part of the plain engine stand-in.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyle() { }
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }
    }

    public static class GUI
    {
        internal static string clicked;
        internal static readonly System.Collections.Generic.List<string> drawn = new System.Collections.Generic.List<string>();
        static readonly System.Collections.Generic.List<string> thisFrame = new System.Collections.Generic.List<string>();

        public static bool Button(Rect position, string text) => Button(position, text, null);
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            thisFrame.Add(text);
            if (clicked != null && clicked == text)
            {
                clicked = null;
                return true;
            }
            return false;
        }

        internal static void EndFrame()
        {
            drawn.Clear();
            drawn.AddRange(thisFrame);
            thisFrame.Clear();
        }
    }
}
