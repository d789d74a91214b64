/*
 * Base for product icons. It holds the product, a text label and an end point id. On enable it
 * switches the label on only when showTextForMultiple is set and the product's count is above one.
 */
using UnityEngine;
using TMPro;
using Products;

public abstract class UIBaseProduct : MonoBehaviour
{
    public string endPointId;

    public TMP_Text text;
    public bool showTextForMultiple;

    [SerializeField]
    protected BaseProduct origin;

    public virtual BaseProduct Origin
    {
        get
        {
            return origin;
        }
        set
        {
            origin = value;
        }
    }

    public virtual bool CanShowText
    {
        get
        {
            if (Origin != null && text != null)
            {
                return showTextForMultiple && Origin.Count > 1;
            }
            return false;
        }
    }

    /// <summary>
    /// Only ever switches the label on, never off, so a reused icon keeps a label that was switched
    /// on earlier.
    /// </summary>
    void OnEnable()
    {
        if (CanShowText)
        {
            text.gameObject.SetActive(true);
        }
    }

    public virtual void ApplyOnUI()
    {
    }
}
