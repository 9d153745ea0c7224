// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI: a uGUI label (text and, through Graphic, colour).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        [SerializeField] private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }
}
