/// <summary>
/// Marks a window that UIMainController.AutoCloseAllWindow leaves open and that does not hold back
/// queued windows.
/// </summary>
public interface IUIDisableAutoClose
{
}
