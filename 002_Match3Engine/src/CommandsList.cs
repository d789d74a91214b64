using System.Collections.Generic;

/// <summary>
/// Stack of the journal's tab commands: the last added is the open tab, and undoing it goes back.
/// Locked commands stay on the list but are not run.
/// </summary>
public class CommandsList
{
    private readonly List<ICommand> _commands = new List<ICommand>();

    public void Add(ICommand command)
    {
        _commands.Add(command);
    }

    public bool IsHaveCommands()
    {
        return _commands.Count > 0;
    }

    /// <summary>
    /// Null when the list is empty.
    /// </summary>
    public ICommand GetLastComand()
    {
        return _commands.Count > 0 ? _commands[_commands.Count - 1] : null;
    }

    /// <summary>
    /// Undoes and drops the last command; with executePrevious the one under it runs again, so
    /// its tab shows once more.
    /// </summary>
    public void UndoLastAddedCommand(bool executePrevious)
    {
        if (_commands.Count == 0)
        {
            return;
        }

        ICommand last = _commands[_commands.Count - 1];
        _commands.RemoveAt(_commands.Count - 1);
        if (!last.IsLocked())
        {
            last.Undo();
        }

        if (executePrevious && _commands.Count > 0)
        {
            ICommand previous = _commands[_commands.Count - 1];
            if (!previous.IsLocked())
            {
                previous.Execute();
            }
        }
    }

    /// <summary>
    /// Undoes every command, newest first, except those whose ID is in keepIds; those stay listed.
    /// </summary>
    public void UndoAllCommands(List<string> keepIds = null)
    {
        for (int i = _commands.Count - 1; i >= 0; i--)
        {
            ICommand command = _commands[i];
            if (keepIds != null && keepIds.Contains(command.ID))
            {
                continue;
            }

            _commands.RemoveAt(i);
            if (!command.IsLocked())
            {
                command.Undo();
            }
        }
    }
}
