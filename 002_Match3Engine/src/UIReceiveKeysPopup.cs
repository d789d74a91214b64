/// <summary>
/// Closes on continue, then starts match-3 through the game UI window.
/// </summary>
public class UIReceiveKeysPopup : UIBaseWindow
{
	public void OnContinueButtonClick()
	{
		this.CloseWindow();
		UIGameWindow gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>(UIConstants.WINDOW_GAME_UI);
		gameUI.OnStartMatch3ButtonClick();
	}
}
