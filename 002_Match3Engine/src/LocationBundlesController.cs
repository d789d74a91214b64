/*
 * Builds one task per location bundle named by LocationAssetManager, runs them, and reports
 * through a callback once all are complete. LoadAssetsToScene subscribes to the loader's
 * bundle-loaded event, creates the tasks and calls the start callback only if some task needs a
 * loading screen, then runs every task. Each bundle-loaded event re-runs that bundle's unfinished
 * task. When nothing is left unfinished, the post actions run, state is reset, the handler is
 * removed and the callback gets true. The two overloads differ only in which task type each bundle
 * gets.
 */
using Assets.Scripts.Quests;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class LocationBundlesController
{
    /// <summary>
    /// Guards CheckAllTasksCompleted, so post actions and the callback fire once per load and later
    /// bundle events change nothing.
    /// </summary>
    private bool _bundlesLoading;

    /// <summary>
    /// Keys are bundle names after AppendVariantName. OnAssetBundleLoad looks tasks up by the name
    /// it receives.
    /// </summary>
    private Dictionary<string, BaseLocationBundleAssetTask> _tasksDict = new Dictionary<string, BaseLocationBundleAssetTask>();
    private Action<bool> _assetsLoadCallback;

    public void LoadAssetsToScene(Action assetsStartLoadCallback, Action<bool> assetsLoadCallback)
    {
        if (!MonoSingleton<AssetBundlesLoader>.HasInstance)
        {
            MonoSingleton<AssetBundlesLoader>.CreateInstance(true);
        }

        MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad += OnAssetBundleLoad;

        _bundlesLoading = true;
        _assetsLoadCallback = assetsLoadCallback;

        CreateTasks();
            
        // When the manager is absent and no tasks exist, the start callback is skipped. DoTasks
        // then finishes straight away and still calls back with true.
        if(_tasksDict.Values.Any(x=> x.IsLoadingScreenRequeired()))
            assetsStartLoadCallback.Invoke();

        DoTasks();
    }

    public void LoadAssetsToScene(Action assetsStartLoadCallback, Action<bool> assetsLoadCallback, int currentChapter)
    {
        if (!MonoSingleton<AssetBundlesLoader>.HasInstance)
        {
            MonoSingleton<AssetBundlesLoader>.CreateInstance(true);
        }

        MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad += OnAssetBundleLoad;

        _bundlesLoading = true;
        _assetsLoadCallback = assetsLoadCallback;

        CreateTasks(currentChapter);

        if (_tasksDict.Values.Any(x => x.IsLoadingScreenRequeired()))
            assetsStartLoadCallback.Invoke();

        DoTasks();
    }

    /// <summary>
    /// Counts only LoadLocationAssetsTask entries, so two done out of three gives "2/3". Once
    /// loading ends, the dictionary is cleared and this returns "0/0".
    /// </summary>
    public string GetProgressString()
    {
        int bundlesCount = 0;
        int loadedBundlesCount = 0;

        foreach (var task in _tasksDict.Values)
        {
            if (!(task is LoadLocationAssetsTask))
                continue;

            bundlesCount++;

            if (task.IsCompleted)
                loadedBundlesCount++;
        }

        return string.Format("{0}/{1}", loadedBundlesCount, bundlesCount);
    }

    /// <summary>
    /// Averages the loader's progress over LoadLocationAssetsTask entries, so 1 and 0.5 give 0.75.
    /// With no such tasks, the value is 1.
    /// </summary>
    public float GetProgressValue()
    {
        int bundlesCount = 0;
        float prog = 0f;

        foreach (var task in _tasksDict.Values)
        {
            if (!(task is LoadLocationAssetsTask))
                continue;

            bundlesCount++;
            prog +=  MonoSingleton<AssetBundlesLoader>.Instance.GetBundleLoadingProgress(task.BundleName);
        }

        return Mathf.Clamp01(bundlesCount > 0 ? prog / bundlesCount : 1f);
    }

    /// <summary>
    /// Unlike the progress methods, this sums over every task, including empty and preload ones.
    /// </summary>
    public int GetBundlesTotalSize()
    {
        int size = 0;
        foreach (var task in _tasksDict.Values)
        {        
            size += MonoSingleton<AssetBundlesLoader>.Instance.GetBundleSize(task.BundleName);
        }

        return size;
    }

    private static readonly Regex _locBundleDefault = new Regex(@"loc([\d]*)def");
    /// <summary>
    /// The pattern is not anchored and captures the digits before "rep", so "loc12rep" gives "12".
    /// The digits are optional, so "locrep" captures "" and int.Parse throws a FormatException.
    /// </summary>
    private static readonly Regex _locBundleRepaired = new Regex(@"loc([\d]*)rep");

    private void CreateTasks()
    {
        // Clearing drops tasks from an earlier run before new ones are built.
        _tasksDict.Clear();

        if (LocationAssetManager.Instance != null)
        {
            Debug.Log("Use LocationAssetManager");
            foreach (var locationPart in LocationAssetManager.Instance.locationParts)
            {
                var bundleName = locationPart.bundleName;
                bundleName = MonoSingleton<AssetBundlesLoader>.Instance.AppendVariantName(bundleName);
                BaseLocationBundleAssetTask task;

                // Parts whose names match after the variant is appended share one task, and every
                // one of those parts is added to it.
                if (!_tasksDict.ContainsKey(bundleName))
                {
                    task = CreateTask(bundleName);
                    _tasksDict.Add(bundleName, task);
                }
                else
                {
                    task = _tasksDict[bundleName];
                }

                task.AddLocationAsset(locationPart);
            }
        }
    }

    private void CreateTasks(int currentChapter)
    {
        _tasksDict.Clear();

        if (LocationAssetManager.Instance != null)
        {
            Debug.Log("Use LocationAssetManager");
            foreach (var locationPart in LocationAssetManager.Instance.locationParts)
            {
                var bundleName = locationPart.bundleName;
                bundleName = MonoSingleton<AssetBundlesLoader>.Instance.AppendVariantName(bundleName);
                BaseLocationBundleAssetTask task;

                if (!_tasksDict.ContainsKey(bundleName))
                {
                    task = CreateTask(bundleName, currentChapter);
                    _tasksDict.Add(bundleName, task);
                }
                else
                {
                    task = _tasksDict[bundleName];
                }

                task.AddLocationAsset(locationPart);
            }
        }
    }

    /// <summary>
    /// The check after the loop catches tasks that complete inside Do: empty, preload and
    /// already-loaded ones.
    /// </summary>
    private void DoTasks()
    {
        foreach (var task in _tasksDict.Values)
            task.Do();

        CheckAllTasksCompleted();
    }

    private void CheckAllTasksCompleted()
    {
        if (!_bundlesLoading)
            return;

        // Post actions run only when no task is unfinished. A PreloadLocationAssetTask starts its
        // own load at this point.
        if (!_tasksDict.Values.Any(x => !x.IsCompleted))
        {
            foreach (var task in _tasksDict.Values)
                task.DoPostAction();

            // Clearing happens before the callback, so progress read inside it already shows "0/0"
            // and 1.
            _tasksDict.Clear();
            _bundlesLoading = false;
            MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad -= OnAssetBundleLoad;
            _assetsLoadCallback.Invoke(true);
        }
    }

    private void OnAssetBundleLoad(string bundleName)
    {
        // Names the controller didn't create, or whose tasks are already done, are ignored, but
        // the completion check still runs.
        if (_tasksDict.ContainsKey(bundleName) 
            && !_tasksDict[bundleName].IsCompleted)
        {
           _tasksDict[bundleName].Do();
        }
        CheckAllTasksCompleted();
    }

    
    /// <summary>
    /// With current location index 2, "loc4rep" gets an empty task and "loc3rep" a preload.
    /// "loc2rep", "loc1rep" and any name without "rep" get a full load.
    /// </summary>
    private BaseLocationBundleAssetTask CreateTask(string bundleName)
    {
        Match baseLocationName = _locBundleRepaired.Match(bundleName);
        if (baseLocationName.Success)
        {
            int index = int.Parse(baseLocationName.Groups[1].Value);

            // GetCurrentLocationIndex is called up to twice here, and each call queries
            // QuestSystem afresh.
            if (index > GetCurrentLocationIndex() + 1)
            {
                return new EmptyLocationAssetTask(bundleName);
            }
            else if (index == GetCurrentLocationIndex() + 1)
            {
                return new PreloadLocationAssetTask(bundleName);
            }
        }

        return new LoadLocationAssetsTask(bundleName);
    }

    /// <summary>
    /// Only the "rep" bundle whose number equals currentChapterIndex loads. With index 2, "loc2rep"
    /// loads, while "loc1rep" and "loc2def" get empty tasks.
    /// </summary>
    private BaseLocationBundleAssetTask CreateTask(string bundleName, int currentChapterIndex)
    {
        Match baseLocationName = _locBundleRepaired.Match(bundleName);
        if (baseLocationName.Success)
        {
            int index = int.Parse(baseLocationName.Groups[1].Value);

           if (index == currentChapterIndex)
            {
                return new LoadLocationAssetsTask(bundleName);
            }
        }
        return new EmptyLocationAssetTask(bundleName);
    }

    /// <summary>
    /// The location index comes from the quest system's current chapter.
    /// </summary>
    private int GetCurrentLocationIndex()
    {
        Chapter questChapter = MonoSingleton<QuestSystem>.Instance.GetCurrentChapter();
        return questChapter.LocationIndex;
    }
}
