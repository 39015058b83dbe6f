// Stand-in for Unity's uGUI (UnityEngine.UI), not the real package: an image's colour and a button that the start clicks.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour { }
}
