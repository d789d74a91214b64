public static partial class ResourceManager
{
    /// <summary>
    /// Loads the game settings from their GameConstants path through Load.
    /// </summary>
    public static GameSettings GetGameSettings()
    {
        return Load<GameSettings>(GameConstants.PATH_TO_GAME_SETTINGS);
    }

    /// <summary>
    /// Loads the match-3 settings the same way, from their own path.
    /// </summary>
    public static Match3Settings GetMatch3Settings()
    {
        return Load<Match3Settings>(GameConstants.PATH_TO_MATCH3_SETTINGS);
    }
}
