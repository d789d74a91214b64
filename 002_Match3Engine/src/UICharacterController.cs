using UnityEngine;

/// <summary>
/// Character of the match-3 screen that steps aside while a window over it is open.
/// </summary>
public class UICharacterController : MonoBehaviour
{
    public UIElementBaseAnimation characterAnimation;

    public void OpenCloseProcess(bool show)
    {
        if (characterAnimation == null)
        {
            return;
        }
        if (show)
        {
            characterAnimation.ShowElement();
        }
        else
        {
            characterAnimation.HideElement();
        }
    }
}
