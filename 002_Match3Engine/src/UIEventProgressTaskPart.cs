/*
 * Task variant of the event progress view. It does not open when the part is missing, unavailable
 * or at max level. Otherwise it also hides chests whose level is reached, including an equal
 * level. It moves the bar to the current level each time the parent window reports Opened, and
 * unsubscribes when the parent reports Closed.
 */
using DG.Tweening;

public class UIEventProgressTaskPart : UIEventProgressComponent
{
    public override void OpenWindow()
    {
        // On the first open this tests the part set by Init; base.OpenWindow then replaces
        // m_EventPart with the active part.
        if (m_EventPart == null || !m_EventPart.IsAvailable || m_EventPart.IsMaxLevel())
        {
            return;
        }
        base.OpenWindow();

        // Subscribed on every open and removed only on Closed.
        ParentWindow.OnCurrentWindowState += OnParentWindowStateChanged;

        var productsList = m_EventPart.Reward.ChildPacks;
        for (int i = 0; i < productsList.Count; i++)
        {
            // Uses >= where the base uses >, so a chest whose level equals the current level is
            // also hidden.
            if (m_EventItem.CurrentLevel >= productsList[i].Level)
            {
                m_Chests[i].gameObject.SetActive(false);
            }
        }


        m_Chests.ForEach(x => { x.OverrideSorting = false; });

    }

    public override void SetProgress()
    {
        progressBar.SetSimpleData(TargetPoint);
    }

    public void OnParentWindowStateChanged(UIBaseWindow.WindowState windowState)
    {
        if (windowState == UIBaseWindow.WindowState.Opened)
        {
            SetProgress();
        }
        if (windowState == UIBaseWindow.WindowState.Closed)
        {
            ParentWindow.OnCurrentWindowState -= OnParentWindowStateChanged;
        }
    }
}
