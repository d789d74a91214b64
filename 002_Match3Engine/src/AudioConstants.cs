/// <summary>
/// Holds the loading music name and a music fade duration of 1 as a float.
/// </summary>
public static class AudioConstants
{
    public const string MUSIC_LOADING = "Loading";

    public const float MUSIC_FADE_DURATION = 1f;
}
