/*
 * Holds the image, title and counter text fields that display one match-3 task.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class UIMatch3TaskElement : MonoBehaviour
{
    #region Data

    public Image TaskImage;
    public TMP_Text TaskTitle;
    public TMP_Text TaskCounter;

    #endregion

    #region Public

    public void SetTask(string imageName, string title)
    {
        
    }

    #endregion
}
