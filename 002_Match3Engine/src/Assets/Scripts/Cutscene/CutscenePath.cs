namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Folder an action stage asset is read from.
    /// </summary>
    public enum CutscenePath
    {
        Quest,
        Training
    }
}
