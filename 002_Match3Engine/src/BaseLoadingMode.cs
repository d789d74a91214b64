/// <summary>
/// Gives a loading screen two localized animation captions, a progress fraction and a progress
/// label, and each subclass draws them from its own source. DefaultLoadingMode reads the scene
/// loader's static progress and leaves the label empty. LocationsLoadingMode reads the location
/// controller on the GameController singleton and prints that same value as a percentage.
/// </summary>
public abstract class BaseLoadingMode
{
    public abstract string GetLoadingStartAnimationText();
    public abstract string GetLoadingEndAnimationText();
    public abstract float GetProgressValue();
	public abstract string GetProgressText();
}

public class DefaultLoadingMode : BaseLoadingMode
{
    public override string GetLoadingEndAnimationText()
    {
        return Language.Get("LoadingScreen.Loading", "Common");
    }

    public override string GetLoadingStartAnimationText()
    {
        return Language.Get("LoadingScreen.Loading...", "Common");
    }

    public override float GetProgressValue()
    {
        return SceneLoader.GetSceneLoadingProgressValue();
    }

    public override string GetProgressText()
    {
        return string.Empty;
    }
}

public class LocationsLoadingMode : BaseLoadingMode
{
    public override string GetLoadingEndAnimationText()
    {
        return Language.Get("LoadingScreen.LocationsLoading", "Common");
    }

    public override string GetLoadingStartAnimationText()
    {
        return Language.Get("LoadingScreen.LocationsLoading...", "Common");
    }

    public override float GetProgressValue()
    {
        return MonoSingleton<GameController>.Instance.Locations.GetLoadingProgressValue();
    }

    public override string GetProgressText()
    {
        float progress = MonoSingleton<GameController>.Instance.Locations.GetLoadingProgressValue();
        // P0 multiplies by 100 and rounds to a whole number, so 0.456 prints as 46 with the
        // current culture's percent sign, after a leading tab.
        return string.Format("\t{0:P0}", progress);
    }
}
