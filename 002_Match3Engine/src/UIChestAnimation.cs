/*
 * Spine chest animation driven by rewardState. StartPlaying loops the idle for the current state,
 * tapping a waiting chest plays a one-shot reaction, and SetOpenAction plays the open action and
 * then settles into the opened idle. The skeleton data asset comes from an asset bundle, and if
 * its data is not available yet, StartPlaying retries after the end of a frame.
 */
using System;
using System.Collections;
using Spine;
using Spine.Unity;
using UnityEngine;

public class UIChestAnimation : MonoBehaviour
{
    /// <summary>
    /// Chooses the idle in StartPlaying and enables TapReaction only in WAIT; nothing in this
    /// script changes it.
    /// </summary>
    public RewardState rewardState;
    
    [SerializeField]
    private SkeletonGraphic skeletonAnim = null;
    /// <summary>
    /// Cached SkeletonData; while it is null, StartPlaying goes through InitializeRoutine instead
    /// of playing.
    /// </summary>
    private SkeletonData skeletonData = null;
    [SerializeField]
    private string[] actionNames = null;
    [SerializeField]
    private string[] idleNames = null;
    public enum RewardState
    {
        NULL,
        WAIT,
        READY,
        OPENED
    }

    private void Awake()
    {
        skeletonAnim.skeletonDataAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<SpineUIData>("commonresources", "Assets/SettingsBundles/SpineUIData.asset").GetAnimation("chest_SkeletonData");
    }

    private void Start()
    {
        if (skeletonAnim != null)
        {
            skeletonData = skeletonAnim.SkeletonData;
        }
    }

    public void StartPlaying()
    {
        if (skeletonData != null)
        {
            SetIdle(rewardState);
        }
        else
        {
            // Each pass that still finds no data starts the routine again, so it retries once per
            // frame until data appears.
            StartCoroutine(InitializeRoutine());
        }
    }

    public void StopPlaying()
    {
        
    }

    public void TapReaction()
    {
        if (rewardState == RewardState.WAIT)
        {
            // idleNames[1] plays once, and its completion returns the chest to the looping WAIT
            // idle.
            skeletonAnim.AnimationState.SetAnimation(0, idleNames[1], false).Complete += SetWaitIdle;
        }
    }

    private IEnumerator InitializeRoutine()
    {
        skeletonAnim.skeletonDataAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<SpineUIData>("commonresources", "Assets/SettingsBundles/SpineUIData.asset").GetAnimation("chest_SkeletonData");
        yield return new WaitForEndOfFrame();

        if (skeletonAnim != null)
        {
            skeletonData = skeletonAnim.SkeletonData;
        }
        StartPlaying();
    }

    private void SetIdle(RewardState currentState)
    {
        // WAIT and READY share the looping idleNames[0], OPENED loops idleNames[1], and NULL
        // leaves the current animation as it is, so idleNames needs two entries.
        if (currentState == RewardState.WAIT)
        {
            skeletonAnim.AnimationState.SetAnimation(0, idleNames[0], true);
        }
        else if (currentState == RewardState.READY)
        {
            skeletonAnim.AnimationState.SetAnimation(0, idleNames[0], true);
        }
        else if (currentState == RewardState.OPENED)
        {
            skeletonAnim.AnimationState.SetAnimation(0, idleNames[1], true);
        }
    }

    void SetOpenedIdle(TrackEntry entry)
    {
        skeletonAnim.AnimationState.Complete -= SetOpenedIdle;
        SetIdle(RewardState.OPENED);
    }

    void SetWaitIdle(TrackEntry entry)
    {
        skeletonAnim.AnimationState.Complete -= SetWaitIdle;
        SetIdle(RewardState.WAIT);
    }
    
    public void SetOpenAction(Action callBack, float waitDelay = 0)
    {
        skeletonAnim.AnimationState.SetAnimation(0, actionNames[0], false).Complete += SetOpenedIdle;
        if (callBack != null)
        {
            // The callback delay starts now and does not wait for the open animation to finish.
            InvokeHelper.Invoke(callBack, waitDelay);
        }
    }
}
