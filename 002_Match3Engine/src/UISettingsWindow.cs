/*
 * Settings window that syncs the audio toggles, language code, Facebook button text and Google
 * Play button visibility each time it opens, and hosts the handlers for its buttons. A Facebook
 * login subscribes FbLoginCallBack to FacebookActions.OnFbLogin and records that in
 * _fbCallBackIsSetted; CloseWindow drops the subscription when no login happened, and OnDestroy
 * drops it in any case. Closing also shows the game HUD when a GameUI window exists. Outside test
 * builds the debug elements are hidden on open.
 */
using Assets.Scripts.Core;
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISettingsWindow : UIBaseWindow, ILocalize
{
	#region Inspector

	[SerializeField] private TMP_Text _fbButtonText;
	[SerializeField] private TMP_Text _gpButtonText;
	[SerializeField] private GameObject _gpButton;
	
	[SerializeField] private Toggle _musicToggle;
	[SerializeField] private Toggle _soundToggle;

	[SerializeField] private TMP_Text _languageCodeTextElement;
	[SerializeField] private Image _languageImage;
	[SerializeField] private GameObject _buttonFacebook;

	public GameObject languageMenu;
	public GameObject[] debugElements;

	
	#endregion
	
	
	#region TextKeys

	private const string LOG_IN_TEXT_KEY = "SettingsWindow.FBLogIn";
	private const string LOG_OUT_TEXT_KEY = "SettingsWindow.FBLogOut";
	
	#endregion

	/// <summary>
	/// True while FbLoginCallBack is subscribed to OnFbLogin, so each path unsubscribes only once.
	/// </summary>
	private bool _fbCallBackIsSetted;
	private int _currentLanguageIndex;


	private void OnDestroy()
	{
		
		// The callback is always unsubscribed here, since a destroyed window can no longer show a
		// login result.
		if (_fbCallBackIsSetted)
		{
			_fbCallBackIsSetted = false;
			FacebookActions.OnFbLogin -= FbLoginCallBack;
		}
	}


	protected override void CreateWindow()
	{
		base.CreateWindow();
	}

	public override void OpenWindow()
	{
		HideDebugElements();
		base.OpenWindow();

		// The toggles are read from AudioManager on every open, so they reflect changes made
		// elsewhere.
		_musicToggle.isOn = AudioManager.Instance.IsMusicOn();
		_soundToggle.isOn = AudioManager.Instance.IsSoundOn();
		
		UpdateLanguageCodeText();
		
		UpdateFacebookButton();
		UpdateGpButton();
	}

	public override void CloseWindow()
	{
		// An already hidden window returns early, skipping both the unsubscribe and the HUD
		// re-show.
		if (!IsWindowVisible())
		{
			return;
		}

		// The subscription is kept only once the login has completed; otherwise it is removed so a
		// later login result no longer reaches this window.
		if (_fbCallBackIsSetted && !FacebookActions.IsFacebookLoggedIn())
		{
			_fbCallBackIsSetted = false;
			FacebookActions.OnFbLogin -= FbLoginCallBack;
		}

		if (UIMainController.Instance.HasWindow("GameUI"))
		{
			var gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
			if (gameWindow != null)
			{
				gameWindow.ShowHUD();
			}
		}
		
		base.CloseWindow();
	}
	
	#region Action  methods from inspector

	public override void TryCloseWindowByEscapeButton()
	{
		// Escape calls AutoCloseAllWindow on the main controller rather than closing only this
		// window.
		UIMainController.Instance.AutoCloseAllWindow();
	}

	#region Facebook

	public void ClickFbButtonAction()
	{
		if (FacebookActions.IsFacebookLoggedIn())
		{
			// On logout the text switches to the log-in label at once; on login it changes only
			// when FbLoginCallBack reports success.
			FacebookActions.FacebookLogout();
			_fbButtonText.text = Language.Get(LOG_IN_TEXT_KEY, "Common");
		}
		else
		{
			// Subscribing before the login call means even a result raised during that call
			// reaches FbLoginCallBack.
			FacebookActions.OnFbLogin += FbLoginCallBack;
			_fbCallBackIsSetted = true;
			FacebookActions.LoginToFbWithInternetChecking(FacebookActions.FbLoginRewardedType.RewardedCoins);
		}
	}

	#endregion

	
	#region Gplay
	
	public void ClickGpButtonAction()
	{
		// This button only disconnects; UpdateGpButton then hides it.
		if (GplayServices.Connected)
		{
			GplayServices.Disconnect();
			UpdateGpButton();
		}
	}

	#endregion

	
	public void FbLoginCallBack(bool succes)
	{
		if (succes)
		{
			_fbButtonText.text = Language.Get(LOG_OUT_TEXT_KEY, "Common");
		}
	}
	
	public void OnSwitchMusic(bool value)
	{
		AudioManager.Instance.SwitchMusic(value, false);
	}

	public void OnSwitchSound(bool value)
	{
		AudioManager.Instance.SwitchSound(value, false);
	}

	public void OnSwitchLanguage()
	{
		languageMenu.SetActive(true);
	}

	public void OnLanguageSwitch()
	{
		UpdateLanguageCodeText();
		UpdateFacebookButton();
		UpdateGpButton();
	}

	public void OnChangeNameButtonClick()
	{
		// The prompt starts from the stored name and limits input to 15 characters.
		var popupParams = new UserInputPopupParameters
		{
			Text = Language.Get("SettingsWindow.ChangeName", "Common"),
			CharacterLimit = 15,
			InitialValue = GameController.Instance.GetUserInput("name"),
		};
		
		UIUserInputWindow userInput = UIMainController.Instance.GetWindow<UIUserInputWindow>("UserInput");
		userInput.OpenPopup(OnNameChanged, popupParams);
		
	}

	public void OnGetFbIdButtonClick()
	{
		UniClipboard.SetText(GameServer.Instance.GetActualId);
		
		var copyIdPopup = UIMainController.Instance.GetWindow("CopyIDPopup");
		copyIdPopup.OpenWindow();
	}

	public void OnReportIssueButtonClick()
	{
		var emailTo = "support@game-studio.example";
		var subject = Language.Get("SettingsWindow.ReportIssueMail.Subject", "Common");

		// Without a LevelLoadController instance the report uses the Default type, an empty key
		// and the stored match-3 level.
		var gameType = LevelLoadController.HasInstance ? LevelLoadController.Match3Type : Match3Type.Default;
		var currentLevelKey = LevelLoadController.HasInstance ? LevelLoadController.LevelKey : string.Empty;
		var currentLevel = LevelLoadController.HasInstance ? LevelLoadController.CurrentLevel : GameController.Instance.GetMatch3Level(); 

		var body = AppUtils.GetReportIssueMail(GameController.Instance.GetCoins(), gameType, currentLevelKey, currentLevel);

		AppUtils.SendEmail(emailTo, subject, body);
	}
	
	public void OnRateUsButtonClick()
	{
		UIRateUsPopup rateUsPopup = UIMainController.Instance.GetWindow<UIRateUsPopup>("RateUsPopup");

		rateUsPopup.SetScreenSource("settings", "user");
		rateUsPopup.OpenWindow();
	}

	public void OnVisitFacebookButtonClick()
	{
		AppUtils.OpenLinkInNewTab("https://www.facebook.com/example-game-page/", false);
	}

	public void OnVisitYoutubeButtonClick()
	{
		AppUtils.OpenLinkInNewTab("https://www.youtube.com/channel/example-channel", false);
	}

	public void OnVisitInstagramButtonClick()
	{
		AppUtils.OpenLinkInNewTab("https://www.instagram.com/example.game/", false);
	}

	public void OnVisitTwitterButtonClick()
	{
		AppUtils.OpenLinkInNewTab("https://twitter.com/example_game/", false);
	}

	public void OnShareButtonClick()
	{
		var gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
		if (gameWindow != null)
		{
			gameWindow.OnShareButtonClick();
		}
	}
	
	#endregion

	
	#region UI updating
	private void UpdateFacebookButton()
	{
		if (FacebookActions.IsFacebookLoggedIn())
		{
			_fbButtonText.text = Language.Get(LOG_OUT_TEXT_KEY, "Common");
		}
		else
		{
			_fbButtonText.text = Language.Get(LOG_IN_TEXT_KEY, "Common");
		}
	}

	private void UpdateGpButton()
	{
		// The button is visible only while connected, since its handler can only disconnect.
		if (!GplayServices.Connected)
		{
			_gpButton.SetActive(false);
		}
		else
		{
			_gpButton.SetActive(true);
		}
	}

	private void UpdateLanguageCodeText()
	{
		_languageCodeTextElement.text = Language.CurrentLanguage().ToString();
	}

	#endregion
	
	#region Callbacks

	private void OnNameChanged(PopupCallbackParameters obj)
	{
		string newName = obj.CustomData as string;
		
		// The name is stored and saved only when the popup was accepted and returned a non-empty
		// string; cancelling or a non-string result changes nothing.
		if (obj.CallbackType == PopupCallbackType.Accepted && !string.IsNullOrEmpty(newName))
		{
			GameController.Instance.SetUserInput("name", newName);
			StorageController.Instance.SaveAll(false);
		}
	}

	private void HideDebugElements()
	{
		// Elements are only ever hidden here, never re-enabled, so in test builds they keep the
		// state set in the scene.
		if (!ResourceManager.GetGameSettings().IsTest)
		{
			foreach (var debugElement in debugElements)
			{
				debugElement.SetActive(false);
			}
		}
	}

	#endregion
}
