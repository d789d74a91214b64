/*
 * On init, if tournament scores rose since LastScores, opens the configured popup, queued when not
 * already visible, and waits for it to reach Opened. Then a "+N" label flies from startPoint to
 * endPoint and is hidden after the flight, the popup closes, and LastScores catches up with Scores
 * so the same gain is not shown twice.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class UITournamentWithFlyObjectNotification : UITournamentNotification
{
    #region Fields
    [SerializeField] protected RectTransform startPoint;
    [SerializeField] protected RectTransform endPoint;
    [SerializeField] protected FlyAnimationWithTextAndTweenerHelperObject flyObject;
    [SerializeField] protected string flyObjectPopup;

    //behaviour
    protected int collected;
    protected UIPopupWindow window;
    #endregion

    #region Behaviour
    public override void Init(SpecialEventItem item)
    {
      base.Init(item);
        // With no fly object, nothing happens and LastScores stays behind.
        if (!flyObject)
            return;

        // Scores 120 and LastScores 100 give 20, shown as "+20".
        collected = m_TournamentPart.Scores - m_TournamentPart.LastScores;

        if (collected > 0)
        {
            window = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(flyObjectPopup);
            window.OnCurrentWindowState += SendScoreObject;
            if (!window.IsWindowVisible())
                window.OpenWindowInQueue();
        }
    }

    protected override void OnDestroy()
    {
        // Skips the unsubscribe once UIMainController has no instance or no window was fetched.
        if (MonoSingleton<UIMainController>.HasInstance && window)
            window.OnCurrentWindowState -= SendScoreObject;
        base.OnDestroy();
    }

    private void SendScoreObject(UIBaseWindow.WindowState state)
    {
        if (state == UIBaseWindow.WindowState.Opened)
        {
            flyObject.gameObject.SetActive(true);
            flyObject.Text.text = "+" + collected;
            flyObject.transform.position = startPoint.position;
            float time = flyObject.FlyTo(endPoint.position, Vector3.one, 1);
            InvokeHelper.Invoke(() => { flyObject.gameObject.SetActive(false); }, time);
            // Unsubscribes before closing so later Opened states do not replay the flight.
            window.OnCurrentWindowState -= SendScoreObject;
            // The popup closes as the flight starts, not when it ends.
            window.ClosePopupAccepted();
            m_TournamentPart.LastScores = m_TournamentPart.Scores;
        }
    } 
    #endregion
}
