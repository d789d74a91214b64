/*
 * Spawns chips from chip boxes onto the field. Initialize collects the cached ChipBox and Aquarium
 * items and subscribes SpawnProcessing to each one's OnSpawnChips event, so a box that fires that
 * event starts a Spawn coroutine. Spawn picks up to five random slots that pass the replace
 * predicate, flies a new chip of the box's id from the box to each slot, and locks those slots.
 * The session's matching and animate counters stay raised while the chips fly. Only after
 * CanIGravity allows it are the flown chips set into their slots, and the shared target list and
 * slot-to-chip table are then cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;

public class ChipBoxMiniLogic : LevelMiniLogic
{
    private List<MonoBehaviour> _cachedChipBoxList;
    private System.Predicate<Slot> _replaceCondition;
    [SerializeField] private List<Slot> _allTargetSlots;
    private Dictionary<Slot, Chip> _spawnTargetTable;

    public ChipBoxMiniLogic()
    {
    }

    public override void Initialize(Match3Level.FieldData fd)
    {
        base.Initialize(fd);
        this._complete = true;
        _allTargetSlots = new List<Slot>();
        _spawnTargetTable = new Dictionary<Slot, Chip>();
        _cachedChipBoxList = new List<MonoBehaviour>();

        var chipBoxs = FieldAssistant.main.GetCachedItems(typeof(ChipBox));
        var aquariusitem = FieldAssistant.main.GetCachedItems(typeof(Aquarium));

        if (chipBoxs != null)
        {
            _cachedChipBoxList.AddRange(chipBoxs);
        }

        if (aquariusitem != null)
        {
            _cachedChipBoxList.AddRange(aquariusitem);
        }

        foreach (var item in _cachedChipBoxList)
        {
            item.GetComponent<ChipBox>().OnSpawnChips += SpawnProcessing;
        }

        // A slot qualifies only if its plain chip can be replaced and is not swap-locked, is not a
        // collection item or about to collapse into a powerup, and the slot has no portal.
        _replaceCondition = delegate (Slot s)
        {
            return SessionAssistant.Instance.CanReplaceChip(s,true,false) && s.GetChip().powerup == 0 &&
                s.GetChip().bonus == 0
                && !s.LockSwap && !s.GetChip().LockSwap 
                && SessionAssistant.Instance.logic.CanReplaceItem(s.GetChip().id)
                && !SessionAssistant.Instance.logic.CollectionItem(s.GetChip().id) &&
                !s.GetChip().collapseToPowerup && !s.GetPortal();
        };
    }

    public override void ResetAll()
    {
        base.ResetAll();

        _cachedChipBoxList.Clear();
    }

    private void SpawnProcessing(ChipBox context)
    {
        this.StartCoroutine(Spawn(context));
    }

    private IEnumerator Spawn(ChipBox chipBoxItem)
    {
        yield return Utils.WaitFor(SessionAssistant.Instance.CanIWait, 0.25f);
        SessionAssistant.Instance.matching++;
        SessionAssistant.Instance.animate++;

        FieldAssistant.main.GetSlotsUnicOnly(_replaceCondition, ref _allTargetSlots);

        float maxFlyDuration = 0;
        // Caps the spawn at five: 8 candidate slots give 5 chips, 3 give 3, and none give 0, so
        // the loop is skipped.
        int spawnItemsCount = _allTargetSlots.Count >= 5 ? 5 : _allTargetSlots.Count;

        while (0 < spawnItemsCount)
        {
            // Random.Range with ints excludes the upper bound, so the index is always valid, and
            // removing the picked slot keeps one spawn from targeting it twice.
            int randIndex = UnityEngine.Random.Range(0, _allTargetSlots.Count);
            Slot targetSlot = _allTargetSlots[randIndex];
            _allTargetSlots.RemoveAt(randIndex);

            Chip spawnChip = FieldAssistant.main.GetNewSimpleChip(chipBoxItem.slot.x, chipBoxItem.slot.y, chipBoxItem.transform.position,
                (int)chipBoxItem.id, 0, 0, true);

            spawnChip.artRootComponent.SetLayer("Particles");
            float flyDuration = AnimationAssistant.Instance.CollectElemFlyTo(spawnChip.transform, targetSlot.transform.position,
                        Utils.Rotate2DVec(Vector3.up * 0.5f, UnityEngine.Random.Range(0, 360)),
                        0.00001f, 0.5f, 0.9f, 1f, true, 8f);

            if (maxFlyDuration < flyDuration)
            {
                maxFlyDuration = flyDuration;
            }
            // The slot stays locked until the flown chip is placed into it after gravity is
            // allowed.
            targetSlot.locked = true;

            if (!_spawnTargetTable.ContainsKey(targetSlot))
            {
                _spawnTargetTable.Add(targetSlot, spawnChip);
            }

            spawnItemsCount--;
            yield return new WaitForEndOfFrame();
        }

        chipBoxItem.SetVisibleFuitsOnBox(false);
        // Waiting for the longest flight lets every chip arrive before the box is refilled.
        yield return new WaitForSeconds(maxFlyDuration);
        chipBoxItem.RefillBox();

        SessionAssistant.Instance.animate--;
        SessionAssistant.Instance.matching--;

        yield return new WaitUntil(() => { return SessionAssistant.Instance.CanIGravity(); });

        // Whatever chip the slot holds now is hidden and replaced by the flown chip, which moves
        // back from the particle layer to the default layer.
        foreach (var item in _spawnTargetTable)
        {
            Chip chip = item.Key.GetChip();
            if (chip != null)
            {
                chip.HideChip();
            }
            
            item.Key.SetChip(item.Value);
            item.Value.artRootComponent.SetLayer("Default");
            item.Key.locked = false;
        }

        _allTargetSlots.Clear();
        _spawnTargetTable.Clear();
    }
}
