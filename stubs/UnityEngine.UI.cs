// Stand-in for Unity's UI package (UnityEngine.UI): the image and scrollbar fields the scripts set.
// Not Unity's code: written from what the game's scripts call.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    /// <summary>value: where the handle is, 0 to 1; size: the handle's share of the bar.</summary>
    public class Scrollbar : Behaviour
    {
        public float value;
        public float size = 0.2f;
    }
}
