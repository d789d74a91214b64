/*
 * Window shown when the player lacks a soft currency. Its title and description come from
 * localization keys built from currencyType. Opening the window enables the continue buttons and
 * fetches the game UI window. Closing disables the buttons, so they respond only while the window
 * is open. The continue action closes the window and starts a game chosen by currency.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UINotEnoughKeysWindow : UIBaseWindow
{
    public SoftCurrencyType currencyType;

    [SerializeField]
    private Image _currencyImage;
    
    [SerializeField]
    private TMP_Text _titleText;
    
    [SerializeField]
    private TMP_Text _descriptionText;
    
    [SerializeField]
    private List<Button> continueButtons;

    private UIGameWindow _gameUI;

    public override void OpenWindow()
    {
        base.OpenWindow();

        continueButtons.ForEach(x => x.interactable = true);
        _gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        // The enum name is the key suffix, so Stars reads "NotEnoughKeysWindow.Title.Stars" from
        // the Common table.
        _titleText.text = Language.Get("NotEnoughKeysWindow.Title." + currencyType, "Common");
        _descriptionText.text = Language.Get("NotEnoughKeysWindow.Description." + currencyType, "Common");
        
        SetCurrencyImage();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        
        continueButtons.ForEach(x => x.interactable = false);
    }

    public void ButtonContinueAction()
    {
        // _gameUI is assigned in OpenWindow, so this action relies on the window having been
        // opened first.
        CloseWindow();
        
        switch (currencyType)
        {
            // Stars, which levels pay, start a regular match-3 game; every other currency starts an
            // event game named after that currency.
            case SoftCurrencyType.Stars:
                _gameUI.OnStartMatch3ButtonClick(Match3Engine.Match3Type.Default);
                break;
            default:
                _gameUI.OnStartMatch3ButtonClick(Match3Engine.Match3Type.Event, currencyType.ToString());
                break;
        }
    }

    private void SetCurrencyImage()
    {
        var currencySettings = ResourceManager.GetCurrencySettings();
        _currencyImage.sprite = currencySettings.Find(currencyType).sprite.GetSource();
        // Falls back to FindSprite when the configured sprite source yields nothing.
        if (_currencyImage.sprite == null)
        {
            _currencyImage.sprite = currencySettings.FindSprite(currencyType);
        }
    }
}
