// Stand-in for the Unity engine's uGUI controls (UnityEngine.UI Text, Slider, Toggle): keep what the code sets; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; } = 14;
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }
}
