/*
 * Calls a stored action and the public onUpdate callback repeatedly while the component is
 * enabled, at an interval in seconds set by StartUpdater. StopUpdater disables the component and
 * drops the stored action.
 */
using UnityEngine;


public class UIUpdater : MonoBehaviour
{
    System.Action _updateAction;
    public System.Action onUpdate;
    float _startDelay;
    float _delay;

    /// <summary>
    /// Resetting the countdown makes the first Update after enabling fire right away.
    /// </summary>
    void OnEnable()
    {
        _delay = 0f;
    }

    public void StartUpdater(System.Action updateAction, float delay = 0f)
    {
        _updateAction = updateAction;
        _startDelay = delay;
        enabled = true;
    }

    public void StopUpdater()
    {
        enabled = false;
        _updateAction = null;
    }

    /// <summary>
    /// The countdown drops by frame time and fires once it goes below zero, then restarts from
    /// _startDelay. With a delay of 0 it fires every frame. With a delay of 1 it fires on the first
    /// frame and then about once per second.
    /// </summary>
    void Update()
    {
        _delay -= Time.deltaTime;
        if(_delay < 0f)
        {
            _updateAction.SafeCall();
            onUpdate.SafeCall();
            _delay = _startDelay;
        }
    }
}
