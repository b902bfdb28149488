// Stand-in of Unity's UI (not Unity itself): texts and images that only hold what they show.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
