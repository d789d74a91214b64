/// <summary>
/// Base for a job tied to one bundle name: subclasses do their work in Do and set IsCompleted;
/// IsBundleLoaded asks AssetBundlesLoader about BundleName.
/// </summary>
public abstract class BaseBundleAssetTask
{
	public string BundleName
	{
		get; private set;
	}

    public bool IsCompleted
    {
        get; protected set;
    }

	public BaseBundleAssetTask(string bundleName)
	{
		BundleName = bundleName;
	}

	public virtual bool IsLoadingScreenRequeired()
	{
		return false;
	}

    public abstract void Do();

	public virtual void DoPostAction()
	{
	}

	public virtual bool IsBundleLoaded()
	{
		return AssetBundlesLoader.Instance.IsAssetBundleLoaded(BundleName);
	}
}
