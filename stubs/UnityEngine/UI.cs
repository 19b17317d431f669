// Stand-in for Unity's UI and TextMeshPro widgets: they hold the values that scripts set. Unity is
// the host and is not rebuilt here; nothing is drawn.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
