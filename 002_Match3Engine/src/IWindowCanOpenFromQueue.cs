/// <summary>
/// Window queue gate whose CanShow returns a bool.
/// </summary>
public interface IWindowCanOpenFromQueue
{
    bool CanShow();
}
