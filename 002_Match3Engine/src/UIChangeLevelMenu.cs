/*
 * Debug menu that lets a tester jump to a match-3 level, edit coins and stars, delete saves, tune
 * camera zoom, grant or clear lives, toggle analytics logging and trigger push notifications.
 * Start fills the level type and key dropdowns from stored additional levels and shows which
 * analytics systems are enabled. The public methods are button handlers that read an input field,
 * call the game controllers and clear the field afterwards. Most handlers skip empty input, but
 * int.Parse or float.Parse throw on other non-numeric text, so nothing after the parse runs.
 */
using Assets.Scripts.Core;
using Match3Engine;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIChangeLevelMenu : MonoBehaviour
{
    public TMP_Dropdown match3TypeDropdown;
    public TMP_Dropdown match3TypeKeyDropdown;
    public TMP_InputField match3LevelInput;
	public TMP_InputField coinsInput;
	public TMP_InputField currencyInput;
    public TMP_InputField maxZoomCameraInput;
    public TMP_InputField timeInput;
    public UISettingsWindow settingsWindow;

	public TextMeshProUGUI analytics;
    
    [Space(10)]
    public Toggle log;
    public Toggle logBackOffice;
    public Toggle logDevToDev;
    public Toggle logAppsflyer;
    public Toggle logFacebook;

    void Start()
    {
        // Builds de-duplicated dropdown entries: types start with Default and keys with an empty
        // entry, so stored levels Additional/a, Additional/b, Additional/a give [Default,
        // Additional] and [empty, a, b].
        var list = StorageController.Instance.Progress.additionalMatch3Levels;
        var options = new List<string> {"Default"};
        var options2 = new List<string> {string.Empty};

        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i];
            var type = item.type.ToString();
            var key = item.key;
            if (!options.Contains(type))
            {
                options.Add(item.type.ToString());
            }
            if (!options2.Contains(key))
            {
                options2.Add(item.key);
            }
        }

        match3TypeDropdown.AddOptions(options);
        match3TypeKeyDropdown.AddOptions(options2);

        AnalyticsSettings analyticsSettings = ResourceManager.GetAnalyticsSettings();
		// Each flag renders as + when enabled and - when disabled, so with only Appsflyer disabled
		// the text reads AF:-FB:+DD:+BO:+.
		analytics.SetText(
				"AF:" + (analyticsSettings.DisableAppsflyer ? "-" : "+") +
		    	 "FB:" + (analyticsSettings.DisableFacebook ? "-" : "+") + 
				 "DD:" + (analyticsSettings.DisableDevToDev ? "-" : "+") + 
				 "BO:" + (analyticsSettings.DisableBackoffice ? "-" : "+")
		);

        InitLogs();
    }
    
    #region Analytics

    /// <summary>
    /// The stored log flags are copied into the toggles before any listener is attached, so these
    /// assignments don't push values back into the analytics systems.
    /// </summary>
    void InitLogs()
	{
		log.isOn = ResourceManager.GetAnalyticsSettings().LogEnabled;
		logBackOffice.isOn = ResourceManager.GetAnalyticsSettings().LogEnabledBackoffice;
		logDevToDev.isOn = ResourceManager.GetAnalyticsSettings().LogEnabledDevToDev;
		logAppsflyer.isOn = ResourceManager.GetAnalyticsSettings().LogEnabledAppsflyer;
		logFacebook.isOn = ResourceManager.GetAnalyticsSettings().LogEnabledFacebook;

		// The master toggle sets all four systems and then the four child toggles; changing a
		// child's isOn fires that child's own listener, which writes the same value to its system
		// again.
		log.onValueChanged.AddListener(
			(x) =>
			{
				BackOfficeSDK.DorberoBackofficeAnalyticsSystem.Instance.LogEnabled = x;
				DevToDev.DevToDevAnalyticsSystem.Instance.LogEnabled = x;
				MarketingAnalyticsController.Instance.appsFlyerAnalyticsSystem.LogEnabled = x;
				MarketingAnalyticsController.Instance.facebookAnalyticsSystem.LogEnabled = x;
				logBackOffice.isOn = x;
				logDevToDev.isOn = x;
				logAppsflyer.isOn = x;
				logFacebook.isOn = x;
			});
		logBackOffice.onValueChanged.AddListener(
			(x) => 
			{ BackOfficeSDK.DorberoBackofficeAnalyticsSystem.Instance.LogEnabled = x; }
			);
		logDevToDev.onValueChanged.AddListener(
			(x) => 
			{ DevToDev.DevToDevAnalyticsSystem.Instance.LogEnabled = x; }
			);
		logAppsflyer.onValueChanged.AddListener(
			(x) => 
			{ MarketingAnalyticsController.Instance.appsFlyerAnalyticsSystem.LogEnabled = x; }
			);
		logFacebook.onValueChanged.AddListener(
			(x) => 
			{ MarketingAnalyticsController.Instance.facebookAnalyticsSystem.LogEnabled = x; }
		);
	}

    #endregion

    #region Level

    /// <summary>
    /// Reads level number, type and key from the inputs, stores the level in progress, hands key,
    /// type and level to LevelLoadController, opens the TasksForLevel window and saves. Enum.Parse
    /// throws when the caption isn't a Match3Type member name.
    /// </summary>
    public void SetLevel()
	{
		var level = int.Parse(match3LevelInput.text);
		var type = (Match3Type) System.Enum.Parse(typeof(Match3Type), match3TypeDropdown.captionText.text);
		var key = match3TypeKeyDropdown.captionText.text;
		// When a stored level matches the key its level is overwritten; otherwise only the Default
		// type writes the main match-3 level, and other types without a stored entry change no
		// progress here.
		var data = StorageController.Instance.Progress.additionalMatch3Levels.Find(x => x.type == Match3Type.Additional && x.key == key);
		if (data != null)
		{
			data.level = level;
		}
		else
		{
			if (type == Match3Type.Default)
			{
				StorageController.Instance.Progress.Match3Level = level;
			}
		}

		match3LevelInput.text = string.Empty;

		LevelLoadController.SetKey(key);
		LevelLoadController.SetMatch3Type(type);
		LevelLoadController.SetCurrentLevelNum(level);
		// A second lookup by the selected type, so a stored entry of that type and key also
		// receives the new level.
		var current = StorageController.Instance.Progress.additionalMatch3Levels.Find(x => x.type == type && x.key == key);
		if (current != null)
		{
			current.level = level;
		}

		var window = UIMainController.Instance.GetWindow("TasksForLevel");
		window.SwitchWindow();
		// Saving runs last so every progress change above is written in one save.
		StorageController.Instance.SaveAll(false);
	}

	public void AddCoins()
	{
	    if (!string.IsNullOrEmpty(coinsInput.text))
        {
	        GameController.Instance.AddCurrency(int.Parse(coinsInput.text), SoftCurrencyType.Coins);
	        coinsInput.text = string.Empty;
        }
    }
    
	public void RemoveCoins()
    {
        if (!string.IsNullOrEmpty(coinsInput.text))
        {
            // The result of TrySubstractCurrency is ignored and the field is cleared either way.
            GameController.Instance.TrySubstractCurrency(int.Parse(coinsInput.text), SoftCurrencyType.Coins);
            coinsInput.text = string.Empty;
        }
    }

    /// <summary>
    /// Deletes data.json under the persistent data path and reloads the garden scene; if the file
    /// doesn't exist nothing happens, not even the reload.
    /// </summary>
    public void RemoveSaves()
    {
	    var defPath = Application.persistentDataPath + "/data.json";
	    if (File.Exists(defPath))
	    {
	        File.Delete(defPath);
		    Debug.LogError("Saves Deleted");
		    SceneLoader.Instance.LoadGarden();
        }
        
    }
    
    public void SetZeroCoins()
	{
		GameController.Instance.SetZeroCurrency(SoftCurrencyType.Coins);
	}
    
    public void AddCurrency()
    {
        if (!string.IsNullOrEmpty(currencyInput.text))
        {
            var count = int.Parse(currencyInput.text);
            
            GameController.Instance.AddCurrency(count, SoftCurrencyType.Stars);
            currencyInput.text = string.Empty;
        }
    }
    
    public void RemoveCurrency()
    {
        if (!string.IsNullOrEmpty(currencyInput.text))
        {
            var count = int.Parse(currencyInput.text);
            
            GameController.Instance.TrySubstractCurrency(count, SoftCurrencyType.Stars);
            currencyInput.text = string.Empty;
        }
    }
    
    public void SetCurrencyZero()
    {
	    GameController.Instance.SetZeroCurrency(SoftCurrencyType.Stars);
    }
    
    public void ResetAllFUE()
    {
        StorageController.Instance.data.fueData.ResetAllFue();
    }
    
    public void SetMaxCameraZoom()
    {
        if (!string.IsNullOrEmpty(maxZoomCameraInput.text))
        {
            // float.Parse uses the current culture, so the decimal separator follows the device
            // settings.
            CameraController.Instance.maxOrthographicSize = float.Parse(maxZoomCameraInput.text);
            maxZoomCameraInput.text = string.Empty;
        }
    }

    public void ClearKey()
    {
        GlobalStorageController.Instance.LocalStorage.ClearKeyChain();
    }

    public void RefillHearts()
    {
        // Hearts are refilled and saved only if oneHeartPrice coins could be spent; otherwise
        // nothing changes.
        var heartPrice = ResourceManager.GetGameSettings().oneHeartPrice;
        var success = GameController.Instance.TrySpendCoins(heartPrice);
        if (success)
        {
            GameController.Instance.RefillHearts<StandardLives>();
            StorageController.Instance.SaveAll(false);
        }
    }

    public void AddInfiniteLives()
    {
        if (!string.IsNullOrEmpty(timeInput.text))
        {
            // The input is multiplied by 60, so 5 becomes 300 before it is passed to
            // UseInfinityLives.
            var time = int.Parse(timeInput.text) * 60;
            GameController.Instance.UseInfinityLives<StandardLives>(time);
            timeInput.text = string.Empty;
        }
    }

    public void ResetInfiniteLives()
    {
        // Deactivates unlimited lives first, then sets their remaining amount to 0.
        GameController.Instance.SetInfiniteLivesActive<StandardLives>(false);
        GameController.Instance.UseInfinityLives<StandardLives>(0);
    }

    #endregion

    #region Notifications

    public void RunTestNotification()
    {
        GameController.Instance.Notifications.ScheduleTestNotification();
    }
    
    public void EnableNotification()
    {
        GameController.Instance.EnablePushNotifications();
    }

    public void DisableNotification()
    {
        GameController.Instance.DisablePushNotifications();
    }

    #endregion
}
