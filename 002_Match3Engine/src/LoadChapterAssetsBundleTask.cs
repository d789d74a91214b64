/*
 * Decides which per-chapter bundles to load, from the saved current chapter, and adds a load task
 * for each one the server has.
 */
using Assets.Scripts.Quests;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadChapterAssetsBundleTask : LoadInitialBundleTask
{
    public LoadChapterAssetsBundleTask(string bundleName) : base(bundleName)
    {

    }

    public static void CreateCharacterTasks(string bundleNamePrefix, Dictionary<string, BaseBundleAssetTask> tasks)
    {
        // The chapter falls back to DEFAULT_CHAPTER when there is no save or the saved chapter is
        // empty.
        string currentChapter = string.Empty;
        var saveData = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();

        if (saveData != null)
            currentChapter = saveData.questData.currentChapter;

        if (string.IsNullOrEmpty(currentChapter))
            currentChapter = Constants.DEFAULT_CHAPTER;

        // Tasks are made for every chapter up to the current one, plus the next if there is one.
        // If current is "chapter2", they are training, chapter1, chapter2 and chapter3. A name not
        // found in CHAPTERS gets all five.
        for (int i = 0; i < Constants.CHAPTERS.Length; i++)
        {
            CreateTask(bundleNamePrefix, Constants.CHAPTERS[i], tasks);
            if (Constants.CHAPTERS[i].Equals(currentChapter))
            {
                if (Constants.CHAPTERS.Length - 1 >= (i + 1))
                    CreateTask(bundleNamePrefix, Constants.CHAPTERS[i + 1], tasks);
                break;
            }
        }
    }

    private static void CreateTask(string bundleNamePrefix, string chapter, Dictionary<string, BaseBundleAssetTask> tasks)
    {
        string bundleName = string.Format(bundleNamePrefix, chapter);
        if (MonoSingleton<AssetBundlesLoader>.Instance.IsServerContainsBundle(bundleName))
        {
            LoadChapterAssetsBundleTask task = new LoadChapterAssetsBundleTask(bundleName);
            // Dictionary.Add throws if tasks already has this bundle name.
            tasks.Add(bundleName, task);
        }
    }
}
