// Stand-in for the Unity engine's UI components (namespace UnityEngine.UI), not Unity's code: only the
// members the game's scripts call. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}
