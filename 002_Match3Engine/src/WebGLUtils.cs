/// <summary>
/// Gives the WebGL canvas the focus back after a native overlay (login, purchase, scene change).
/// Other platforms keep their focus, so there it does nothing.
/// </summary>
public static class WebGLUtils
{
    public static void AppFocus()
    {
    }
}
