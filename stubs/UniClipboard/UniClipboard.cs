// Stand-in for the UniClipboard native clipboard plugin. No device: the last text set is kept in memory.
public static class UniClipboard
{
    private static string _text = string.Empty;

    public static void SetText(string str)
    {
        _text = str;
    }

    public static string GetText()
    {
        return _text;
    }
}
