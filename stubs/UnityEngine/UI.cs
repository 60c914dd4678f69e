// Stand-in for Unity's UI components (not Unity): they keep their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1f;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    /// <summary>Setting text shows it in textComponent, the Text child that the field draws with.</summary>
    public class InputField : Behaviour
    {
        string current = "";
        public Text textComponent;

        public string text
        {
            get { return current; }
            set
            {
                current = value;
                if (textComponent != null) textComponent.text = value;
            }
        }
    }
}
