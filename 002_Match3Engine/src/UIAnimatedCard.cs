/*
 * Holds a UI product reference supplied by Init and exposed read-only, next to an inspector-set
 * root RectTransform.
 */
using UnityEngine;

public class UIAnimatedCard : MonoBehaviour
{
    public RectTransform uiProductRoot;

    protected UIBaseProduct uiProduct;

    public UIBaseProduct UIProduct
    {
        get
        {
            return uiProduct;
        }
    }

    public void Init(UIBaseProduct uiProduct)
    {
        this.uiProduct = uiProduct;
    }
}
