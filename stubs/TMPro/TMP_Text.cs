// Stand-in for the TextMeshPro package (TMPro): written from what src/ calls; not the package's code.
using UnityEngine;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public float fontSize = 36;
        public bool enableWordWrapping;
        public int maxVisibleCharacters = 99999;
        int characterCount;

        // A fresh copy each time, so clones never share it.
        public TMP_TextInfo textInfo => new TMP_TextInfo { characterCount = characterCount };

        public void ForceMeshUpdate()
        {
            characterCount = text == null ? 0 : text.Length;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
