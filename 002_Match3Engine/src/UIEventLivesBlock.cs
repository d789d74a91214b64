/*
 * Draws the player's lives as a row of heart images. Lit hearts keep their default material and
 * spent ones get a black-and-white material. When no lives remain, the whole block dims and a
 * recovery timer appears.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIEventLivesBlock : MonoBehaviour
{
    [SerializeField]
    private Image[] uiLivesElements;
    public Material bwMaterial;
    [Range(0f, 1f)]
    public float noLivesAlpha = 0.5f;
    public TMP_Text timerText;
    public CanvasGroup canvasGroup;

    /// <summary>
    /// The first `value` images are lit and the rest are greyed. For example, with 3 images and
    /// value 2, images 0 and 1 use the default material and image 2 uses bwMaterial. Zero or
    /// negative values take the else branch. timerText must be assigned, while canvasGroup is
    /// optional.
    /// </summary>
    public void SetLivesAmound(int value)
    {
        if(value >= 1)
        {
            timerText.gameObject.SetActive(false);
            if(canvasGroup)
            {
                canvasGroup.alpha = 1f;
            }
            for (int i = 0; i < uiLivesElements.Length; i++)
            {
                if(value > i)
                {
                    // A null material makes the Image fall back to its default material.
                    uiLivesElements[i].material = null;
                }
                else
                {
                    uiLivesElements[i].material = bwMaterial;
                }
            }
        }
        else
        {
            if(canvasGroup)
            {
                canvasGroup.alpha = noLivesAlpha;
            }
            for (int i = 0; i < uiLivesElements.Length; i++)
            {
                uiLivesElements[i].material = bwMaterial;
            }
            timerText.gameObject.SetActive(true);
        }
    }
}
