/*
 * Shows a booster entry as selected by scaling its image to 1.2 in x and y; deselecting restores
 * unit scale.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UIBoosterInFail : MonoBehaviour
{
    public TextMeshProUGUI Label;
    public Image Image;

    public void Select()
    {
        Image.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
    }

    public void Deselect()
    {
        Image.transform.localScale = Vector3.one;
    }
}
