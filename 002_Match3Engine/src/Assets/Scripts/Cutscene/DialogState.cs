namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// States of the dialogue window as the cutscene nodes wait on them.
    /// </summary>
    public static class DialogState
    {
        // Clear: the window is open and settled, with no open or close animation left to play.
        public const UIBaseWindow.WindowState Clear = UIBaseWindow.WindowState.Open;
    }
}
