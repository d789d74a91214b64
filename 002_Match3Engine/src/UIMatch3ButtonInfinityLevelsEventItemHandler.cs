/*
 * Connects a match-3 start button to the infinity levels event. At init, clicking the button also
 * closes the popup. On progress, the button is disabled at the block's maximum, or else given the
 * block's last level, current level, type and key. Its button subclass adds an override level and
 * starts the game window's match-3 with both levels on click.
 */
using Match3Engine;

public class UIMatch3ButtonInfinityLevelsEventItemHandler : UIInfinityLevelsEventItemHandler
{
    public UIAdditionalWithCustomLevelMatch3Button match3Button;

    public override void OnInit(InfinityLevelsEventItem item)
    {
        base.OnInit(item);
        var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIInfinityLevelsPopup>("InfinityLevelsPopup");
        // The popup's isInit guard keeps InitElements from calling OnInit twice, so this listener
        // is added through that path once.
        match3Button.button.onClick.AddListener(popup.CloseWindow);
    }

    public override void UpdateProgress(InfinityLevelsEventItem item)
    {
        InfinityLevelEventPart levelPart = item.GetPart<InfinityLevelEventPart>();
        if (levelPart != null)
        {
            var levelBlock = levelPart.GetBlock();
            if (levelBlock.currentLevel >= levelBlock.maxLevel)
            {
                match3Button.button.interactable = false;
            }
            else
            {
                match3Button.SetButton(levelBlock.GetLastLevel(), levelBlock.currentLevel, levelBlock.blockType, levelBlock.blockKey);
                match3Button.button.interactable = true;
            }
        }
    }
}

public class UIAdditionalWithCustomLevelMatch3Button : UIAdditionalMatch3Button
{
    protected int overrideLevel;

    public override void OnEnable()
    {
        if (numberText)
        {
            // The number text shows level as it was when the button was enabled; SetButton alone
            // does not refresh it.
            numberText.text = level.ToString();
        }

        if (button)
        {
            button.onClick.AddListener(OnClickButton);
        }
    }

    public void SetButton(int level, int overrideLevel)
    {
        this.level = level;
        this.overrideLevel = overrideLevel;
    }

    public void SetButton(int level, int overrideLevel, Match3Type type, string key)
    {
        this.level = level;
        this.overrideLevel = overrideLevel;
        this.type = type;
        this.key = key;
    }

    public override void OnClickButton()
    {
        UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

        // overrideLevel is passed next to level; the handler above sets it to the block's current
        // level.
        window.OnStartMatch3ButtonClick(type, key, level, overrideLevel);

        InvokeOnClick();
    }
}
