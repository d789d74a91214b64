/*
 * Abstract base for a goal that counts collected items of one target id toward a needed amount.
 * Changing Collected or Need raises OnUpdate, and derived classes raise OnComplete through
 * CompleteEventInvoke. The collect coroutines wrap the derived DoCollectAction so that
 * SessionAssistant's processing counter stays raised while it runs. Dispose clears both events.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;
using UnityEngine.Events;

public abstract class CollectingTask : IDisposable
{
    public CollectingTask(int target, int need) 
        : this(target, 0, need) { }
	
    /// <summary>
    /// The values go through the property setters, which raise OnUpdate, but no handler can be
    /// subscribed yet during construction.
    /// </summary>
    public CollectingTask (int target, int collected, int need)
    {
        TargetId = target;
        Collected = collected;
        Need = need;
    }

    public int TargetId { get; private set; }
	
    int _collected;
    public int Collected {
        get { return _collected; }
        set {
            _collected = value;
            UpdateEventInvoke ();
        }
    }

    int _need;
    public int Need {
        get { return _need; }
        set {
            _need = value;
            UpdateEventInvoke ();
        }
    }

    public abstract bool IsNeedToComplete { get; }

    public abstract bool Complete { get; }

    public abstract bool CompleteProcces { get; }

    public abstract bool Main { get; }

    /// <summary>
    /// Returns true for any id other than the target. For the target id itself it returns true only
    /// when ChipSet.HasChip reports it: with TargetId 5, id 3 gives true and id 5 depends on
    /// HasChip(5).
    /// </summary>
    public bool CanReplace(int id)
    {
        if (TargetId == id) {
            if (ChipSet.HasChip(id) == true)
                return true;
        }
        else
            return true;

        return false;
    }

    public event UnityAction<CollectingTask> OnUpdate;
    public event UnityAction<CollectingTask> OnComplete;

    /// <summary>
    /// The counter goes up before the derived action and down after it, so it stays nonzero while
    /// any collect action is running.
    /// </summary>
    public IEnumerator CollectAction(CollectItemData data)
    {
        SessionAssistant.Instance.processing += 1;
        yield return DoCollectAction(data);
        SessionAssistant.Instance.processing -= 1;
    }

    public IEnumerator CollectAction(CollectItemData[] data)
    {
        SessionAssistant.Instance.processing += 1;
        yield return DoCollectAction(data);
        SessionAssistant.Instance.processing -= 1;
    }

    protected abstract IEnumerator DoCollectAction(CollectItemData data, float delay = 0f);

    protected abstract IEnumerator DoCollectAction(CollectItemData[] data);

    protected void UpdateEventInvoke()
    {
        if (OnUpdate != null)
            OnUpdate(this);
    }

    protected void CompleteEventInvoke()
    {
        if (OnComplete != null)
            OnComplete(this);
    }

    #region IDisposable Support
    private bool _disposed = false;

    ~CollectingTask()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The flag makes repeated calls do nothing. Events are cleared only on an explicit Dispose,
    /// not from the finalizer.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                OnUpdate = null;
                OnComplete = null;
            }

            _disposed = true;
        }
    }
    #endregion
}
