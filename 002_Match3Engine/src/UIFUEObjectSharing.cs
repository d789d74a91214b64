/*
 * Tutorial step whose finish button runs the game window's share action and then closes the
 * tutorial window.
 */
using UnityEngine;

public class UIFUEObjectSharing : UIFUEObject
{
    public void OnFinishButtonClick()
    {
        UIGameWindow gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        gameWindow.OnShareButtonClick();
        _fueWindow.CloseWindow();
    }
}
