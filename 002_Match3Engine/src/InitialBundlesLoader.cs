/*
 * Loads a fixed set of startup bundles plus character bundle tasks, then reports when every task
 * is done. LoadInitialBundles or UpdateBundles fills a dictionary of tasks keyed by bundle name,
 * subscribes to the loader's bundle-load event and runs each task once. Each later load event
 * reruns the matching task if it is still pending. When no task is pending, post actions run, the
 * dictionary is emptied, the handler is removed and the callback receives true. While a run is
 * active, further calls return at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InitialBundlesLoader
{
	/// <summary>
	/// True from the start of a run until CheckAllBundlesLoaded ends it; it blocks overlapping
	/// runs.
	/// </summary>
	bool _bundlesLoading;
	Action<bool> _assetsLoadCallback;
    /// <summary>
    /// Keyed by bundle name so a load event can find its task; emptied when a run finishes.
    /// </summary>
    Dictionary<string, BaseBundleAssetTask> _tasksDict;

    public void LoadInitialBundles(Action assetsStartLoadCallback, Action<bool> assetsLoadCallback)
    {
		if (_bundlesLoading)
		{
			return;
		}

        // Creates the loader singleton first, because the event subscription below needs Instance.
        if (!AssetBundlesLoader.HasInstance)
            AssetBundlesLoader.CreateInstance(true);

        AssetBundlesLoader.Instance.OnAssetBundleLoad += OnAssetBundleLoad;
        
        _bundlesLoading = true;
        _assetsLoadCallback = assetsLoadCallback;
        // The tasks must exist before the loading-screen check and DoTasks read the dictionary.
        CreateTasks();
        
        if (AnalyticsController.HasInstance && !PlayerPrefs.HasKey(Constants.TUTORIAL_STEP_1))
        {
            PlayerPrefs.SetInt(Constants.TUTORIAL_STEP_1, 1);
            AnalyticsController.Instance.TutorialStep(1);
        }
        
        // The start callback fires only if at least one task asks for a loading screen.
        if (_tasksDict.Values.Any(x => x.IsLoadingScreenRequeired()))
        {
        	assetsStartLoadCallback();
        }
        DoTasks();
    }

    /// <summary>
    /// Reuses the dictionary from an earlier LoadInitialBundles; after a finished run that
    /// dictionary is empty, so only the character tasks added by UpdateTasks take part.
    /// </summary>
    public void UpdateBundles(Action assetsStartLoadCallback, Action<bool> assetsLoadCallback)
    {
		if (_bundlesLoading)
		{
			return;
		}

        AssetBundlesLoader.Instance.OnAssetBundleLoad += OnAssetBundleLoad;
        
        _bundlesLoading = true;
        _assetsLoadCallback = assetsLoadCallback;
        UpdateTasks();

        if (_tasksDict.Values.Any(x => x.IsLoadingScreenRequeired()))
        {
            EventHelper.SafeCall(assetsStartLoadCallback);
        }
        
        DoTasks();
    }

	/// <summary>
	/// Averages each task's bundle progress. For example, three tasks at 1, 0.5 and 0 give 0.5. An
	/// empty dictionary gives 1, and the result is clamped to 0..1.
	/// </summary>
	public float GetProgressValue()
	{
		int count = 0;
		float sum = 0;
        foreach(BaseBundleAssetTask task in _tasksDict.Values)
        {
            ++count;
            sum += AssetBundlesLoader.Instance.GetBundleLoadingProgress(task.BundleName);
        }
		return Mathf.Clamp01((count <= 0) ? 1f : (sum / count));
	}

    /// <summary>
    /// Adds up the loader-reported sizes of every task's bundle, in the loader's units; an empty
    /// dictionary gives 0.
    /// </summary>
    public int GetBundlesTotalSize()
    {
	    int sum = 0;
	    foreach(BaseBundleAssetTask task in _tasksDict.Values)
	    {
		    sum += AssetBundlesLoader.Instance.GetBundleSize(task.BundleName);
	    }

	    return sum;
    }

    private void CreateTasks()
    {
        _tasksDict = new Dictionary<string, BaseBundleAssetTask>();
        _tasksDict.Add("ui_main", new LoadUIBundleTask("ui_main"));
        _tasksDict.Add("commonresources", new LoadInitialBundleTask("commonresources"));
        _tasksDict.Add("settings", new LoadSettingsBundleTask("settings"));
        _tasksDict.Add("uibundle", new LoadSettingsBundleTask("uibundle"));
        _tasksDict.Add("characters", new LoadInitialBundleTask("characters"));
        _tasksDict.Add("particles", new LoadInitialBundleTask("particles"));
        _tasksDict.Add("audio", new LoadInitialBundleTask("audio"));
        _tasksDict.Add("puzzle", new LoadInitialBundleTask("puzzle"));
        _tasksDict.Add("settings_levels", new LoadInitialBundleTask("settings_levels"));
        _tasksDict.Add("events", new LoadInitialBundleTask("events"));
        _tasksDict.Add("sharing", new LoadInitialBundleTask("sharing"));

        // Adds character bundle tasks, named from the characters_{0} pattern, to the same
        // dictionary.
        LoadChapterAssetsBundleTask.CreateCharacterTasks("characters_{0}", _tasksDict);
    }
    
    private void UpdateTasks()
    {
        LoadChapterAssetsBundleTask.CreateCharacterTasks("characters_{0}", _tasksDict);
    }

    private void CheckAllBundlesLoaded()
    {
        if (!_bundlesLoading)
            return;
        
        // True when no task is pending, which includes an empty dictionary, so a run with no tasks
        // ends at once.
        if (!_tasksDict.Values.Any(x => !x.IsCompleted))
        {
            foreach (var task in _tasksDict.Values)
            {
                task.DoPostAction();
            }
            
            // State is reset and the handler removed before the callback runs. A callback that
            // starts UpdateBundles is therefore not rejected and does not get a second
            // subscription.
            _tasksDict.Clear();
            _bundlesLoading = false;
            AssetBundlesLoader.Instance.OnAssetBundleLoad -= OnAssetBundleLoad;
            _assetsLoadCallback.Invoke(true);

            if (AnalyticsController.HasInstance && !PlayerPrefs.HasKey(Constants.TUTORIAL_STEP_2))
            {
                PlayerPrefs.SetInt(Constants.TUTORIAL_STEP_2, 2);
                AnalyticsController.Instance.TutorialStep(2);
            }  
        }
    }

    #region Events

    /// <summary>
    /// Reruns Do for a pending task when its bundle arrives. Events for bundles outside the
    /// dictionary still trigger the completion check.
    /// </summary>
    private void OnAssetBundleLoad(string bundleName)
    {
        if (_tasksDict.ContainsKey(bundleName) && !_tasksDict[bundleName].IsCompleted)
        {
            _tasksDict[bundleName].Do();
        }
        CheckAllBundlesLoaded();
    }

    #endregion

    private void DoTasks()
    {
        foreach (var task in _tasksDict.Values)
        {
            task.Do();
        }

        // Checks right away in case every task finished during Do, since no further load event may
        // come to trigger the check.
        CheckAllBundlesLoaded();
    }
}
