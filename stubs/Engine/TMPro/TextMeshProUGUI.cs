// Stand-in for TextMesh Pro's TextMeshProUGUI: a UI graphic with a text; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = string.Empty;

        internal override void CopyFrom(Component original)
        {
            base.CopyFrom(original);
            text = ((TextMeshProUGUI)original).text;
        }
    }
}
