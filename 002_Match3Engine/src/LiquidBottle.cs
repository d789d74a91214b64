/*
 * Models a bottle whose shown fill level eases toward a target over several frames. FillIn moves
 * the target, FillingProgressLimit, clamped to 0..Capacity, and starts ProccesRoutine if it is not
 * already running. The routine steps FillingProgress toward the target at ProccesSpeed units per
 * second, raising the start, per-frame and finish callbacks, and then OnFilled or OnEmptied.
 * ReservedCapacity is a separate counter clamped the same way, and the routine never reads it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class LiquidBottle : MonoBehaviour, ILiquidBottle
{
    public float ReservedCapacity { get; private set; }
    public float FillingProgress { get; private set; }
    public float FillingProgressLimit { get; private set; }

    public float Capacity
    {
        get { return capacity; }
        // Negative values become 0, so Capacity is never below zero and the clamps in
        // ReserveCapacity and FillIn always get a valid range.
        set { capacity = Mathf.Clamp(value, 0f, float.MaxValue); }
    }
    public bool Filled
    {
        get { return Capacity <= FillingProgress; }
    }
    public bool Emptied
    {
        get { return FillingProgress <= 0f; }
    }
    public bool FullReserve
    {
        get { return Capacity <= ReservedCapacity; }
    }
    public bool EmptyReserve
    {
        get { return ReservedCapacity <= 0f; }
    }
    public float ProccesSpeed { get; set; }

    public UnityAction<LiquidBottle> OnFilled;
    public UnityAction<LiquidBottle> OnEmptied;
    public UnityAction<LiquidBottle> OnProccesing;
    public UnityAction<LiquidBottle> OnProccessingStart;
    public UnityAction<LiquidBottle> OnProccessingFinish;

    private float capacity;
    private bool processing;

    public void ReserveCapacity(float amount)
    {
        // The amount may be negative to release a reserve. For example, with Capacity 10, a
        // reserve of 8 and an amount of 5, the result is clamped to 10.
        var value = Mathf.Clamp(ReservedCapacity + amount, 0f, Capacity);

        // This works as a not-equal test, so the property is assigned only when the clamped value
        // actually changes.
        if (ReservedCapacity < value || value < ReservedCapacity)
        {
            ReservedCapacity = value;
        }
    }
    public void FillIn(float amount)
    {
        var value = Mathf.Clamp(FillingProgressLimit + amount, 0f, Capacity);

        if (FillingProgressLimit < value || value < FillingProgressLimit)
        {
            FillingProgressLimit = value;

            // The processing flag keeps a single routine alive. A target changed mid-run is still
            // reached, because the running loop rereads FillingProgressLimit on every frame.
            if (!processing)
            {
                StartCoroutine(ProccesRoutine());
            }
        }
    }

    public override string ToString()
    {
        return string.Format("{0} Liquid: {1}, FillingProgress: {2}, " +
            "FillingProgressLimit: {3}, Capacity: {4}, " +
            "Filled: {5}, Emptied: {6}",
            gameObject.name, ReservedCapacity.ToString(), FillingProgress.ToString(),
            FillingProgressLimit.ToString(), Capacity.ToString(),
            Filled.ToString(), Emptied.ToString());
    }

    private IEnumerator ProccesRoutine()
    {
        processing = true;

        EventHelper.SafeCall(OnProccessingStart, this);

        // Exact float equality can end this loop because Mathf.MoveTowards returns the target
        // itself once it is within one step.
        while (FillingProgress != FillingProgressLimit)
        {
            FillingProgress = Mathf.MoveTowards(FillingProgress, FillingProgressLimit, Time.deltaTime * ProccesSpeed);

            EventHelper.SafeCall(OnProccesing, this);

            yield return null;
        }

        processing = false;

        EventHelper.SafeCall(OnProccessingFinish, this);

        // Filled is tested first, so only one of the two end callbacks fires per run.
        if (Filled)
        {
            EventHelper.SafeCall(OnFilled, this);
        }
        else if (Emptied)
        {
            EventHelper.SafeCall(OnEmptied, this);
        }
    }
}
