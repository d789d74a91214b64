/*
 * Start screen window. The start button hands off to SceneLoader. The settings button calls
 * AutoCloseAllWindow before opening the window named "Settings". Creating the window fills the
 * version label and shows the cheat button only in debug builds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStartScreenWindow : UIBaseWindow {
	public GameObject ResetButton;
	public GameObject CheatButton;
	public GameObject StartButton;
	public GameObject FacebookButton;
	public GameObject GameName;
	public GameObject Loading;
	public Toggle EnableLogs;
	public TMPro.TMP_Text versionTextElement;

	public void OnStartButtonClick() 
	{
		SceneLoader.Instance.StartGame();
	}

	protected override void CreateWindow()
	{
		base.CreateWindow();
		versionTextElement.text = GetVersionText();
        // Hidden first, so only debug builds ever show it.
        CheatButton.SetActive(false);
        if (Debug.isDebugBuild)
        {
            CheatButton.SetActive(true);
        }
    }

    /// <summary>
    /// Called when settings button is pressed.
    /// </summary>
    public void OnSettingsButtonClick()
    {
		// Close any already opened windows
		UIMainController.Instance.AutoCloseAllWindow();

		// Open settings window
		UIMainController.Instance.GetWindow("Settings").OpenWindow();
	}


	private string GetVersionText()
	{
 			int majorBundleVersionInt = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;
			// Example: app version 1.2, version code 34 and bundle version 5 give "1.2 (34) bv=5".
			return string.Format("{0} ({1}) bv={2}", Application.version, ResourceManager.GetGeneralSettings().androidVersionCode, majorBundleVersionInt);
	}
}
