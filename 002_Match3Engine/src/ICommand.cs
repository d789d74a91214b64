/// <summary>
/// A command that can be undone and locked. ID is its only identifying member.
/// </summary>
public interface ICommand
{
    string ID { get; }

    /// <summary>
    /// Действие, вызываемое при выполнении команды
    /// </summary>
    void Execute();

    /// <summary>
    /// Действие, вызываемое при отмене команды
    /// </summary>
    void Undo();

    /// <summary>
    /// Заблокировать команду. Она не будет обрабатываться
    /// </summary>
    void Lock();

    /// <summary>
    /// Разблокировать команду, если она была заблокирована. Она будет обрабатываться
    /// </summary>
    void Unlock();

    /// <summary>
    /// Возвращает состояние заблокированности команды
    /// </summary>
    /// <returns> Возвращает значение true, если команда заблокирована и false, если разблокирована</returns>
    bool IsLocked();
}
