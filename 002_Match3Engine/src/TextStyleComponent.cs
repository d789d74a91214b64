/*
 * Applies a text style asset to TextMeshPro text on this object, or also on its children, at start
 * or from the inspector menu.
 */
using TMPro;
using UnityEngine;

public class TextStyleComponent : MonoBehaviour
{
    public bool applyToChilds;
    public string styleName;
    public string path;
    public TextStyleBase textStyle;
    private TextStyleBase _cachedStyle;

    private void Start()
    {
        ApplyStyle();
    }

    [ContextMenu("Apply Style")]
    public void ApplyStyle()
    {       
        // An assigned textStyle wins; path is loaded only when it is null.
        _cachedStyle = textStyle ?? ResourceManager.GetResource<TextStyleBase>(path);
        if (applyToChilds)
        {
            // Includes this object's own TMP_Text besides its descendants'.
            var texts = GetComponentsInChildren<TMP_Text>();

            for (int i = 0; i < texts.Length; i++)
            {
                _cachedStyle.ApplyStyle(texts[i]);
            }
        }
        else
        {
            var text = GetComponent<TMP_Text>();
            if (text != null && _cachedStyle != null)
            {
                _cachedStyle.ApplyStyle(text);
            }
        }
    }
}
