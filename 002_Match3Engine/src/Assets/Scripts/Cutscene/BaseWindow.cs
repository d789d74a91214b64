namespace Assets.Scripts.Cutscene
{
    public static class BaseWindow
    {
        public static class State
        {
            // The settled open state, which an already open window holds from the first check on.
            public const UIBaseWindow.WindowState Opened = UIBaseWindow.WindowState.Open;
        }
    }
}
