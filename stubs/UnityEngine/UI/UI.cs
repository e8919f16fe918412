// Stand-in for Unity's UI (UnityEngine.UI): an Image and a Text that the text screen shows while enabled.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.black;

        internal override string Show() => enabled && color.a > 0 ? "alpha " + Engine.Number(color.a) : null;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;

        internal override string Show() => enabled && text != string.Empty ? text.Replace("\n", " / ") : null;
    }
}
