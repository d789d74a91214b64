/*
 * Goal task whose items fly from the board into their slot on the HUD collect panel. Each item
 * raises _collectedWithoutFly as soon as it launches and raises Collected only when its flight
 * ends. Complete therefore becomes true at launch, while CompleteProcces waits for landing. The
 * array overload starts flights nearest first, with staggered delays, and yields until all have
 * run. The completion event fires once, when Collected first reaches Need.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Match3Engine;
using Match3Engine.ObjectPool;
using UnityEngine;

public class PanelCollectingTask : CollectingTask
{
    /// <summary>
    /// Counts items at launch, ahead of Collected, which counts them at the end of the flight.
    /// </summary>
    private int _collectedWithoutFly;
    /// <summary>
    /// Set once the completion event has fired, so later landings past Need do not fire it again.
    /// </summary>
    private bool _completeEventInvoke;

    public override bool IsNeedToComplete => true;

    public override bool Complete => Need <= _collectedWithoutFly;
    public override bool CompleteProcces => Need <= Collected;

    public PanelCollectingTask(int target, int need) : base(target, need)
    {
        _collectedWithoutFly = Collected;
        _completeEventInvoke = false;
    }

    public override bool Main => true;

    protected override IEnumerator DoCollectAction(CollectItemData data, float delay = 0.2f)
    {
        // Null when the panel has no slot for this target; the item is then not counted at all and
        // only a log line is written.
        var slotPos = MonoSingleton<HUDController>.Instance.GetCollectPanelSlotPos(TargetId);

        if (slotPos.HasValue)
        {
            _collectedWithoutFly++;
            if (!data.simple)
            {
                var position = (data.item != null) ? data.item.position : data.bornPos;
                var chipClone = ContentAssistant.main.GetItem<FlyingClonedItem>("Chip_Clone", position);
                AddParticles(chipClone.transform);
                // Without a given direction the punch points down, turned by a random whole number
                // of degrees from -20 up to 19.
                var punchVec = data.punchDir == Vector3.zero ? Utils.Rotate2DVec(Vector3.down, Random.Range(-20, 20)) : data.punchDir;

                var id = data.id;
                // Zero or negative speed or scale values fall back to defaults of 1.0, 0.9 and
                // 1.0.
                var flySpCoef = data.speed > 0 ? data.speed : 1.0f;
                var endScale = data.endScale > 0 ? data.endScale : 0.9f;
                var upScale = data.upScale > 0 ? data.upScale : 1.0f;
                // Advanced items ride inside the clone, so data.item must be set here; data.speed
                // becomes both the extra delay and the speed factor, and MoveToPoint receives id
                // -1.
                if (data.advanced)
                {
                    data.item.parent = chipClone.transform;
                    delay += data.speed;
                    id = -1;
                    flySpCoef = data.speed;
                }
                var animDuration = chipClone.MoveToPoint(id, slotPos.Value, punchVec * 0.35f, upScale, endScale, delay, flySpCoef);
                AudioAssistant.Shot("MatchFly", .4f);

                var destroyDelay = .2f;
                // Sparks start 0.2s before the flight ends and the clone is destroyed 0.2s later:
                // a 1.0s flight waits 0.8s.
                var effectDelay = animDuration - destroyDelay;

                yield return new WaitForSeconds(effectDelay);

                MonoSingleton<SessionAssistant>.Instance.Pool.Pop("SparckNoize_Particle",
                    new AutoPushParticleEffect.Memento { position = slotPos.Value, rotation = Quaternion.identity });

                Object.Destroy(chipClone.gameObject, destroyDelay);
            }

            Collected += 1;
            // Simple items have no flight, so the panel slot icon pulses instead: up to 1.25 in
            // 0.15s, then back to 1 in 0.25s.
            if (data.simple)
            {
                var seq = DOTween.Sequence();
                var t1 = MonoSingleton<HUDController>.Instance.ProgressPanel.GetSlot(data.id).transform.GetChild(0)
                    .DOScale(new Vector3(1.25f, 1.25f, 1f), 0.15f);
                var t2 = MonoSingleton<HUDController>.Instance.ProgressPanel.GetSlot(data.id).transform.GetChild(0)
                    .DOScale(new Vector3(1f, 1f, 1f), 0.25f);
                seq.Append(t1);
                seq.Append(t2);
                MonoSingleton<SessionAssistant>.Instance.Pool.Pop("SparckNoize_Particle",
                    new AutoPushParticleEffect.Memento { position = slotPos.Value, rotation = Quaternion.identity });
            }

            if (Need <= Collected && !_completeEventInvoke)
            {
                _completeEventInvoke = !_completeEventInvoke;
                CompleteEventInvoke();
            }
        }
        else Debug.LogFormat("Panel have not slot for chip {0}", TargetId);
    }

    protected override IEnumerator DoCollectAction(CollectItemData[] data)
    {
        var slotPos = MonoSingleton<HUDController>.Instance.GetCollectPanelSlotPos(TargetId);
        var collectDirection = (slotPos.HasValue) ? slotPos.Value : Vector3.zero;

        var magnitudes = new List<float>();
        var sortedMagnitudes = new List<float>();
        foreach (var collect in data)
        {
            // Squared distances from each item to the panel slot, or to the origin when there is
            // no slot.
            magnitudes.Add(Vector3.SqrMagnitude(collect.bornPos - collectDirection));
        }
        sortedMagnitudes.AddRange(magnitudes);
        sortedMagnitudes.Sort();

        // Delays are spread over 0.6s: with three items they are 0.2, 0.4 and 0.6.
        float time = 0.6f / data.Length;
        float t = 0f;
        var flights = new List<Coroutine>();
        for (int i = 0; i < data.Length; i++)
        {
            t += time;
            // Takes the item whose distance ranks i-th, so the nearest item gets the shortest
            // delay.
            flights.Add(InvokeHelper.Invoke(DoCollectAction(data[magnitudes.IndexOf(sortedMagnitudes[i])], t)));
        }
        // Waits for the flights to land, so CollectAction holds the session's processing over them as
        // it does over one item's flight.
        foreach (var flight in flights)
            yield return flight;
    }

    /// <summary>
    /// The effect is parented at the clone's centre, so it follows the clone and is destroyed along
    /// with it.
    /// </summary>
    private void AddParticles(Transform target)
    {
        var item = ContentAssistant.main.GetItem("Tile_energy_effect");
        item.transform.parent = target;
        item.transform.localPosition = Vector3.zero;
    }
}
