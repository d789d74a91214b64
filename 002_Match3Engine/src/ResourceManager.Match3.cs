/*
 * Loads the match-3 task database and the FueMatch3Storage object through Load, each from its own
 * GameConstants path.
 */
using Match3Engine;

public static partial class ResourceManager
{
    public static TaskDataBase GetTaskSettings()
    {
        return Load<TaskDataBase>(GameConstants.PATH_TO_TASK_SETTINGS);
    }

    public static FueMatch3Storage GetGameFueStorage()
    {
        return Load<FueMatch3Storage>(GameConstants.PATH_TO_GAME_FUE_SETTINGS);
    }
}
