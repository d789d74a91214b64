/*
 * A non-main collecting goal whose items fly as clones to target before they count. Complete goes
 * true as soon as enough collections have started. CompleteProcces and Collected wait until each
 * flight has finished, and the complete event fires once, when Collected reaches Need.
 */
using System.Collections;
using UnityEngine;

public class TargetHiddenTask : CollectingTask
{
    public Transform target;

    private int _collectedWithoutFly;
    private bool _completeEventInvoke;

    private bool _disposed;

    public TargetHiddenTask(int targetId, int need) : base(targetId, need)
    {
        // Starts level with Collected, so both counts rise from the same base.
        _collectedWithoutFly = Collected;
        _completeEventInvoke = false;
    }

    public override bool IsNeedToComplete
    {
        get { return false; }
    }

    public override bool Complete
    {
        get { return Need <= _collectedWithoutFly; }
    }

    public override bool CompleteProcces
    {
        get { return Need <= Collected; }
    }

    public override bool Main
    {
        get { return false; }
    }

    protected override IEnumerator DoCollectAction(Match3Engine.CollectItemData[] data)
    {
        yield return null;
    }

    protected override IEnumerator DoCollectAction(Match3Engine.CollectItemData data, float delay = 0.0f)
    {
        _collectedWithoutFly++;

        var chipClone = Match3Engine.ContentAssistant.main.GetItem<FlyingClonedItem>("Chip_Clone", data.item.position);
        // With no punch direction, the clone is kicked downward, turned by a random integer angle
        // from -20 to 19.
        Vector3 punchVec = (data.punchDir == Vector3.zero)
            ? Match3Engine.Utils.Rotate2DVec(Vector3.down, Random.Range(-20, 20))
            : data.punchDir;
        float animDuration = chipClone.MoveToPoint(data.id, target.position, punchVec * 0.35f,
            data.upScale != 0 ? data.upScale : 1.0f, 0.65f, 0.1f, 0.5f);

        Match3Engine.AudioAssistant.Shot("MatchFly", 0.4f);

        // maxDuration ends up as animDuration, or 0 if that is negative.
        float maxDuration = 0.0f;
        if (maxDuration < animDuration)
        {
            maxDuration = animDuration;
        }

        // The clone is destroyed 0.1 s after its flight and the wait lasts 0.2 s, so the clone is
        // gone before Collected rises.
        Object.Destroy(chipClone.gameObject, animDuration + 0.1f);
        yield return new WaitForSeconds(maxDuration + 0.2f);

        Collected += 1;

        if (Need <= Collected && !_completeEventInvoke)
        {
            _completeEventInvoke = !_completeEventInvoke;
            CompleteEventInvoke();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                target = null;
            }

            _disposed = true;
        }

        base.Dispose(disposing);
    }
}
