/// <summary>
/// Controller instance for UINotifier.cs. Pay attention:
/// Controller should only contain Notifier's data on scene that controls it.
/// Controller and Notifier are nessesary to correctly manage notifications names
/// </summary>
public class UINotificationController : UINotificationBaseController
{

    /// <summary>
    /// The three notifiers form a chain: the journal node reports to the journal menu, which
    /// reports to the main journal.
    /// </summary>
    public UINotificationController()
    {
        Notifier mainJournalMenu = new UINotificationBaseController.Notifier(UINotificationNames.Names.MainJournal, null, string.Empty);
        Notifier journalMenu = new UINotificationBaseController.Notifier(UINotificationNames.Names.JournalMenu, mainJournalMenu, string.Empty);
        Notifier journalNode = new UINotificationBaseController.Notifier(UINotificationNames.Names.JournalNode, journalMenu, string.Empty);

        _notificationsList.Add(mainJournalMenu);
        _notificationsList.Add(journalMenu);
        _notificationsList.Add(journalNode);
    }

    public override void Init()
    {
        base.Init();
    }
}
