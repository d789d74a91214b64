/// <summary>
/// Loading mode for resource loading: localized captions plus the SceneLoader singleton's bundle
/// progress, shown both as a fraction and as a whole percentage.
/// </summary>
public class ResourcesLoadingMode : BaseLoadingMode
{
    public override string GetLoadingEndAnimationText()
    {
        return Language.Get("LoadingScreen.ResourcesLoading", "Common");
    }

    public override string GetLoadingStartAnimationText()
    {
        return Language.Get("LoadingScreen.ResourcesLoading...", "Common");
    }

    public override float GetProgressValue()
    {
        return MonoSingleton<SceneLoader>.Instance.GetBundlesLoadingProgressValue();
    }

    public override string GetProgressText()
    {
        float progress = MonoSingleton<SceneLoader>.Instance.GetBundlesLoadingProgressValue();
        // Uses the same tab-prefixed whole-percent format as the locations mode.
        return string.Format("\t{0:P0}", progress);
    }
}
