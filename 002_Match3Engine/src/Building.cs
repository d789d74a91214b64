using System.Collections.Generic;
using Assets.Scripts.Quests;

/// <summary>
/// A village building: its stage (untouched, building on a quest timer, waiting for the player,
/// built, customizable), the skin it shows and the customization skins it offers. The scene
/// object, when the location is loaded, only mirrors this.
/// </summary>
public class Building
{
    public enum State
    {
        Default,
        Building,
        WaitingForButton,
        Built,
        Customizable
    }

    #region Fields

    public string buildingName;

    /// <summary>
    /// Customization skins by name, in the order the settings list them.
    /// </summary>
    public Dictionary<string, BuildingSkinOption> SkinOptions = new Dictionary<string, BuildingSkinOption>();

    private readonly string _defaultSkin;
    private readonly List<string> _progressSkins = new List<string>();

    #endregion

    #region Properties

    public State CurrentState { get; private set; }

    public string CurrentSkin { get; set; }

    public BuildingGameObject Object { get; private set; }

    /// <summary>
    /// The quest whose timer builds this building.
    /// </summary>
    public Quest Parent { get; private set; }

    #endregion

    /// <summary>
    /// Skins come from the settings steps: the first default step is the untouched look,
    /// progress steps are the looks quests build through, final steps are the customization skins.
    /// </summary>
    public Building(BuildingSettingsSpace.BuildingData data)
    {
        buildingName = data.name;

        foreach (var step in data.steps)
        {
            switch (step.stepType)
            {
                case BuildingSettingsSpace.BuildingData.StepData.StepType.@default:
                    if (_defaultSkin == null)
                    {
                        _defaultSkin = step.name;
                    }
                    break;

                case BuildingSettingsSpace.BuildingData.StepData.StepType.progress:
                    _progressSkins.Add(step.name);
                    break;

                case BuildingSettingsSpace.BuildingData.StepData.StepType.final:
                    SkinOptions[step.name] = new BuildingSkinOption
                    {
                        BuildingId = data.name,
                        Name = step.name,
                        BackofficeId = step.backofficeId,
                        Price = step.customizationData.price,
                        Purchased = step.customizationData.price == 0,
                        UISprite = step.customizationData.sprite,
                        GameworldSprite = step.name,
                        status = step.status
                    };
                    break;
            }
        }

        CurrentState = State.Default;
        CurrentSkin = _defaultSkin ?? string.Empty;
    }

    #region States

    public bool IsDefaultState()
    {
        return CurrentState == State.Default && CurrentSkin == (_defaultSkin ?? string.Empty);
    }

    public bool InBuilding()
    {
        return CurrentState == State.Building || CurrentState == State.WaitingForButton;
    }

    public bool IsBuilded()
    {
        return CurrentState == State.Built;
    }

    public bool IsCustomizable()
    {
        return CurrentState == State.Customizable;
    }

    /// <summary>
    /// State and skin from the save, shown without transitions.
    /// </summary>
    public void SetInitialState(State state)
    {
        CurrentState = state;
    }

    public void SetInitialSkin(string skinName)
    {
        CurrentSkin = skinName ?? string.Empty;
        UpdateGameObjectCurrentSkin(BuildingTransitionType.Once);
    }

    /// <summary>
    /// Takes the current skin as built.
    /// </summary>
    public void Build()
    {
        Parent = null;
        CurrentState = State.Built;
        UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
    }

    public string GetLastProgressSkin()
    {
        return _progressSkins.Count > 0 ? _progressSkins[_progressSkins.Count - 1] : CurrentSkin;
    }

    public void ChangeProgressSkin(string skinName)
    {
        CurrentSkin = skinName;
        UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
    }

    public void StartTimedBuild(Quest quest)
    {
        Parent = quest;
        CurrentState = State.Building;
        UpdateGameObjectCurrentSkin(BuildingTransitionType.Never);
    }

    /// <summary>
    /// The quest timer is over; the building waits for the player to finish it.
    /// </summary>
    public void OnTimerFinished()
    {
        if (CurrentState != State.Building)
        {
            return;
        }
        CurrentState = State.WaitingForButton;
        UpdateGameObjectCurrentSkin(BuildingTransitionType.Never);
    }

    public void FinishTimedBuild()
    {
        Parent = null;
        CurrentState = State.Built;
    }

    #endregion

    #region Customization

    public void MakeCustomizeable()
    {
        Parent = null;
        CurrentState = State.Customizable;

        var defaultSkin = GetDefaultCustomizeSkin();
        if (defaultSkin != null)
        {
            defaultSkin.Purchased = true;
        }
    }

    /// <summary>
    /// The first free customization skin, else the first one; null when the building has none.
    /// </summary>
    public BuildingSkinOption GetDefaultCustomizeSkin()
    {
        BuildingSkinOption first = null;
        foreach (var option in SkinOptions.Values)
        {
            if (option.Price == 0)
            {
                return option;
            }
            if (first == null)
            {
                first = option;
            }
        }
        return first;
    }

    public BuildingSkinOption GetCurrentBuildingSkin()
    {
        BuildingSkinOption option;
        if (CurrentSkin != null && SkinOptions.TryGetValue(CurrentSkin, out option))
        {
            return option;
        }
        return GetDefaultCustomizeSkin();
    }

    public void ChangeCustomizeSkin(string skinName, BuildingTransitionType transitionType)
    {
        CurrentSkin = skinName;
        UpdateGameObjectSkin(skinName, transitionType);
    }

    public void GetFreeCustomization(BuildingSkinOption skinOption)
    {
        if (skinOption == null)
        {
            return;
        }

        skinOption.Purchased = true;
        skinOption.status = Shop.Status.unlocked;
        ChangeCustomizeSkin(skinOption.Name, BuildingTransitionType.FreeCustomization);
        Save();
    }

    /// <summary>
    /// Pays the skin's price in coins. False, with nothing bought, when the coins are short.
    /// </summary>
    public bool BuyCustomiazation(BuildingSkinOption skinOption)
    {
        if (skinOption.Purchased)
        {
            return true;
        }

        if (!MonoSingleton<GameController>.Instance.TrySubstractCurrency(skinOption.Price, SoftCurrencyType.Coins))
        {
            return false;
        }

        skinOption.Purchased = true;
        skinOption.status = Shop.Status.unlocked;
        Save();
        return true;
    }

    /// <summary>
    /// Applies a bought skin; an unbought one puts the current skin back and returns false.
    /// </summary>
    public bool TryUpdateCustomization(BuildingSkinOption skinOption)
    {
        if (!skinOption.Purchased)
        {
            UpdateGameObjectCurrentSkin(BuildingTransitionType.None);
            return false;
        }

        ChangeCustomizeSkin(skinOption.Name, BuildingTransitionType.None);
        Save();
        return true;
    }

    #endregion

    #region Scene object

    public void AttachGameObject(BuildingGameObject buildingObject)
    {
        Object = buildingObject;
        Object.Parent = this;
        UpdateGameObjectCurrentSkin(BuildingTransitionType.Once);
    }

    public void UpdateGameObjectCurrentSkin(BuildingTransitionType transitionType)
    {
        UpdateGameObjectSkin(CurrentSkin, transitionType);
    }

    public void UpdateGameObjectSkin(string skinName, BuildingTransitionType transitionType)
    {
        if (Object == null || string.IsNullOrEmpty(skinName))
        {
            return;
        }
        Object.UpdateSkin(skinName, transitionType);
    }

    /// <summary>
    /// A building on a quest timer offers the speed-up; one waiting for the player finishes its
    /// quest; a customizable one opens customization.
    /// </summary>
    public void OnBuildingClick()
    {
        switch (CurrentState)
        {
            case State.Building:
                if (Parent != null)
                {
                    UISpeedUpPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UISpeedUpPopup>("SpeedUpPopup");
                    window.OpenPopup(x => { }, Parent);
                }
                break;

            case State.WaitingForButton:
                if (Parent != null)
                {
                    Parent.Complete();
                }
                break;

            case State.Customizable:
                StartBuildingCustomize();
                break;
        }
    }

    public void StartBuildingCustomize()
    {
        if (!IsCustomizable() || MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning)
        {
            return;
        }

        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").OpenCustomizeBuildingWindow(this, x => { });
    }

    #endregion

    private void Save()
    {
        if (MonoSingleton<Assets.Scripts.Core.StorageController>.HasInstance)
        {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
        }
    }
}
