// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUIStyle, GUISkin): nothing is drawn and no button is pressed.
namespace UnityEngine
{
    public static class GUI
    {
        static GUISkin s_skin = new GUISkin();

        public static Color color { get; set; } = Color.white;

        public static GUISkin skin
        {
            get { return s_skin; }
            set { s_skin = value ?? new GUISkin(); }
        }

        /// <summary>
        /// Never reports a click here, while Unity returns true when the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        /// <summary>
        /// Copies only fontSize; Unity copies every setting, wordWrap included.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
        }

        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
    }
}
