/*
 * Preloader window with empty lifecycle and language-switch hooks. Its settings button calls
 * AutoCloseAllWindow and then opens the window named Settings.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class UIPreloaderWindow : UISimpleWindow, ILocalize
{
	
	void Start ()
	{
	}
	
	void Update () {
		
	}

	public void OnLanguageSwitch()
	{
	}

	public void OnSettingsButtonClick() 
	{
		MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
		MonoSingleton<UIMainController>.Instance.GetWindow("Settings").OpenWindow();
	}
}
