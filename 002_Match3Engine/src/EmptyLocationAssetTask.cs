/*
 * A task that completes on its first Do without loading its bundle or touching any location parts.
 */
using UnityEngine;

public class EmptyLocationAssetTask : BaseLocationBundleAssetTask
{
    public EmptyLocationAssetTask(string bundleName) : base(bundleName)
    {
    }

    public override void Do()
    {
        IsCompleted = true;
    }
}
