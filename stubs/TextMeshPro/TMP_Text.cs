// Stand-in for TextMesh Pro's text components (namespace TMPro): TMP_Text, TextMeshProUGUI, TextMeshPro,
// the font and gradient assets and FontStyles. They hold their values; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32,
        Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512
    }

    public class TMP_FontAsset : ScriptableObject
    {
        public Texture2D atlas;
        public Material material;
    }

    public class TMP_ColorGradient : ScriptableObject
    {
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            // Assigning text here only stores it, with null stored as an empty string; TextMesh
            // Pro's own setter also marks the component's mesh and layout for a rebuild, which
            // never happens in this stub.
            set { m_text = value ?? ""; }
        }

        public float fontSize = 36f;
        public float fontSizeMax = 72f;
        public TMP_FontAsset font;
        public Material fontSharedMaterial;
        public FontStyles fontStyle;
        public bool enableVertexGradient;
        public TMP_ColorGradient colorGradientPreset;
        public int maxVisibleCharacters = 99999;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
