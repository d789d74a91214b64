using Assets.Scripts.Core;

/// <summary>
/// The player's save as it is now: the sections StorageController holds and writes with SaveAll.
/// </summary>
public static class SaveData
{
    public static SaveUserData Current
    {
        get { return MonoSingleton<StorageController>.Instance.data; }
    }
}
