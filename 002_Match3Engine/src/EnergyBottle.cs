/*
 * Animated liquid meter. AddLiquid raises a clamped target, and a coroutine moves Liquid toward it
 * at 7 units per second. It fires start, per-frame change and finish callbacks, plus a fill
 * callback on reaching MaxLiquid. ResetBottle drops the target to zero and drains at 90 per
 * second, firing change and unfill callbacks. ResetBottleImmediate zeroes both values without any
 * callbacks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class EnergyBottle : MonoBehaviour
{
	private const float FILLING_SPEED = 7f;
	private const float UNFILLING_SPEED = 90f;

	public float Liquid { get; private set; }

	public float MaxLiquid { get; private set; }

	public bool Full { get { return MaxLiquid <= Liquid; } }

	public UnityAction<EnergyBottle> OnBottleFill;
	public UnityAction<EnergyBottle> OnBottleFillingStart;
	public UnityAction<EnergyBottle> OnBottleFillingFinish;
	public UnityAction<EnergyBottle> OnBottleUnfill;
	public UnityAction<EnergyBottle> OnBottleLiquidChange;

    private bool _filling;

    /// <summary>
    /// Target level the routines move Liquid toward; Liquid is the shown, animated level.
    /// </summary>
    private float _liquidFactor;

	public void ResetBottle()
	{
		_liquidFactor = 0;
		StartCoroutine(UnfilledRoutine());
	}

	public void ResetBottleImmediate()
	{
		_filling = false;
		Liquid = _liquidFactor = 0;
	}

	public void SetMaxLiquid(float count)
	{
		MaxLiquid = count;
	}

	public void AddLiquid(float count)
	{
		// Example: with MaxLiquid 10 and a target of 4, AddLiquid(8) clamps the target to 10. A
		// fill that is already running just keeps chasing the raised target, so no second
		// coroutine starts.
		if (Full)
			return;
		_liquidFactor = Mathf.Clamp(_liquidFactor + count, 0, MaxLiquid);
		if (!_filling)
			StartCoroutine(FilledRoutine());
	}

    IEnumerator FilledRoutine()
    {
        _filling = true;
        if (OnBottleFillingStart != null)
            OnBottleFillingStart.Invoke(this);
        while (Liquid < _liquidFactor)
        {
            Liquid = Mathf.MoveTowards(Liquid, _liquidFactor, Time.deltaTime * FILLING_SPEED);
            if (OnBottleLiquidChange != null)
                OnBottleLiquidChange.Invoke(this);
            yield return null;
        }
        _filling = false;
        if (OnBottleFillingFinish != null)
            OnBottleFillingFinish.Invoke(this);
        if (Full)
        {
            if (OnBottleFill != null)
                OnBottleFill.Invoke(this);
        }
    }

    IEnumerator UnfilledRoutine()
    {
        _filling = true;
        while (_liquidFactor < Liquid)
        {
            Liquid = Mathf.MoveTowards(Liquid, _liquidFactor, Time.deltaTime * UNFILLING_SPEED);
            if (OnBottleLiquidChange != null)
                OnBottleLiquidChange.Invoke(this);
            yield return 0;
        }
        _filling = false;
        // Unfill fires only if the bottle ended below MaxLiquid.
        if (!Full)
        {
            if (OnBottleUnfill != null)
                OnBottleUnfill.Invoke(this);
        }
    }
}
