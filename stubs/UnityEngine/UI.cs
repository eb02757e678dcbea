// Plain stand-in for the Unity engine's UI and TextMeshPro: the values that the game's scripts set,
// and the bindings that the start's scenes give the controls. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount { get; set; } = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        // What a click on it runs.
        public System.Action onClick;
    }

    public class Slider : Behaviour
    {
        float current;
        // What a change of its value runs.
        public System.Action<float> onValueChanged;

        public float value
        {
            get => current;
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        string typed = "";

        // Null leaves an empty string.
        public string text { get => typed; set => typed = value ?? ""; }
    }
}
