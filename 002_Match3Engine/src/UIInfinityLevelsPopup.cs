/*
 * Runs the infinity levels popup's handlers through its UIEventSystem. OnInit reaches them once,
 * at first init. Progress updates go through the queued dispatch once no loading screen is
 * showing. The escape key closes the popup only while the button handler allows it.
 */
using System.Collections;
using UnityEngine;
using Presets;

public class UIInfinityLevelsPopup : UISpecialEventPopup
{
    [Header("UIInfinityLevelsPopup")]
    public UIEventSystem eventSystem;
    public UIPresetManager presetManager;
    public UIInfinityPopupButtonsEventItemHandler buttonHandler;
    private bool isInit;

    public override void InitElements()
    {
        base.InitElements();
        // isInit keeps OnInit from reaching the handlers more than once, even when InitElements
        // runs again.
        if (!isInit)
        {
            if (eventSystem)
            {
                eventSystem.Call<UIInfinityLevelsEventItemHandler>(x => x.OnInit(m_SpecialEvent as InfinityLevelsEventItem));
            }
            isInit = true;
        }
    }

    public override void UpdateElements()
    {
        StartCoroutine(UpdateRoutine());
    }

    private IEnumerator UpdateRoutine()
    {
        // The queued handlers start only after the scene loading screen has closed.
        yield return new WaitWhile(MonoSingleton<SceneLoader>.Instance.SceneLoadingScreenOpened);
        if (eventSystem)
        {
            base.StartCoroutine(eventSystem.CallWithQueue<UIInfinityLevelsEventItemHandler>(x => x.UpdateProgress(m_SpecialEvent as InfinityLevelsEventItem)));
        }
    }

    public override void OnStartLevel()
    {
        base.OnStartLevel();
        if (eventSystem)
        {
            eventSystem.Call<UIInfinityLevelsEventItemHandler>(x => x.OnStartLevel(m_SpecialEvent as InfinityLevelsEventItem));
        }
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Both buttons are disabled once the current level reaches the maximum, which also blocks
        // closing by escape.
        if (buttonHandler.GetButtonCondition())
        {
            base.TryCloseWindowByEscapeButton();
        }
    }

    public override void SetupPopupCondition(string conditionID = "")
    {
    }
}
