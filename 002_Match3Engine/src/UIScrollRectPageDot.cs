/*
 * Page indicator dot; SetValue sets the dot's alpha, so 0 hides it and 1 shows it fully.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollRectPageDot : MonoBehaviour
{
    public Image background;
    public Image dot;
    public Button button;

    #region Public

    public void SetActive(bool value)
    {
        this.gameObject.SetActive(value);
    }
    
    public void SetValue(float value)
    {
        this.dot.color = new Color(1f, 1f, 1f, value);
    }

    #endregion
}
