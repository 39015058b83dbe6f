// Stand-in for TextMeshPro (TMPro), not the real package: a text and an input field hold their text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }
}
