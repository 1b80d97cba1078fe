// Stand-in for the Unity engine's UI, not the engine itself: a label and a slider hold their values;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        public float value;
    }
}
