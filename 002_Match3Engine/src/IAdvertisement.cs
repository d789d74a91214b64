/// <summary>
/// Ad contract; the "rewardedVideo" default placement is fixed into each call site when it is
/// built.
/// </summary>
public interface IAdvertisement
{
    void Init();

    void Show();

    void Show(string placement);

    bool IsReady(string placement = "rewardedVideo");

    void CacheVideo(string placement = "rewardedVideo");
}
