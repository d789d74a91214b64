/*
 * Shows a button that starts a match-3 level of a given type and key, and displays the player's
 * current level for that pair. OnEnable reads the level from GameController, may hide the button
 * once the level cap is reached, and then registers the click handler. OnDisable removes that
 * handler. A click asks the "GameUI" window to start the level and then raises OnClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIAdditionalMatch3Button : MonoBehaviour
{
    public Match3Engine.Match3Type type = Match3Engine.Match3Type.Additional;
    public string key;
    protected int level;

    public bool disableWhenReachMaxLevel;

    public Button button;
    public TMP_Text numberText;

    public event Action OnClick;

    /// <summary>
    /// The listener is added here and removed in OnDisable, so repeated enable and disable cycles
    /// keep a single registration.
    /// </summary>
    public virtual void OnEnable()
    {
       int difficultyLevel = MonoSingleton<GameController>.Instance.GetMatch3Level(key, type);

        if(disableWhenReachMaxLevel)
        {
            int maxLevel = ResourceManager.GetGameSettings().GetMaxMatch3Level(type, key);
            // A cap of zero or less counts as "no cap". For example, with maxLevel 5 and level 5
            // the button hides, but with maxLevel 0 it stays visible at any level.
            if(difficultyLevel >= maxLevel && maxLevel > 0)
            {
                gameObject.SetActive(false);
                // Returning here skips both the level text and the listener registration.
                return;
            }
        }

        if (numberText)
        {
            numberText.text = difficultyLevel.ToString();
        }

        if (button)
        {
            button.onClick.AddListener(OnClickButton);
        }
    }

    public virtual void OnDisable()
    {
        if (button)
        {
            button.onClick.RemoveListener(OnClickButton);
        }
    }

    public virtual void OnClickButton()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").OnStartMatch3ButtonClick(type, key);
        InvokeOnClick();
    }

    public void InvokeOnClick()
    {
        OnClick.SafeCall();
    }
}
