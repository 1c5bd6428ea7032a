// Stand-in for the TextMeshPro package: TMP_Text and TextMeshProUGUI (text holders; rich-text tags are kept as written).
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
