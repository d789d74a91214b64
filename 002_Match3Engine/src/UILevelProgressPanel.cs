/*
 * A level HUD panel that shows the level number, the moves or time left, and one collect slot per
 * chip id, kept in a dictionary keyed by that id. AddSlot creates a slot from the template.
 * HideCollectSlots only deactivates the slots, while ResetAll destroys them and clears the
 * dictionary.
 */
using TMPro;

using UnityEngine;

public class UILevelProgressPanel : MonoBehaviour
{
    public TMP_Text LevelNumLabel;
    public TMP_Text MovesCountLabel;
    public TMP_Text TimeLeftLabel;
    public Transform CollectSlotsContainer;
    public GameObject CollectSlotTemplate;

    public void Show()
    {
        if (!isActiveAndEnabled)
            gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (isActiveAndEnabled)
            gameObject.SetActive(false);
    }

    public void HideCollectSlots()
    {
        foreach (var item in _slots)
            item.Value.gameObject.SetActive(false);
    }

    public void SetLevelNum(int levelNum)
    {
        LevelNumLabel.text = levelNum.ToString();
    }

    public void SetMovesCount(int count)
    {
        MovesCountLabel.text = count.ToString();
    }

    public void SetTimeLeft(float time)
    {
        // Negative times are clamped to 0, so the label shows "00:00".
        TimeLeftLabel.text = ToTimerFormat(Mathf.Max(0f, time));
    }

    /// <summary>
    /// Minutes and seconds are each padded to two digits. For 125.7 the minutes are 2 and the
    /// seconds 5, giving "02:05". For 6000 the result is "100:00", since minutes are not capped.
    /// </summary>
    private string ToTimerFormat(float t)
    {
        var result = string.Empty;
        int minutes = Mathf.FloorToInt(t / 60f);
        int seconds = Mathf.FloorToInt(t - minutes * 60);

        result += minutes;
        if (result.Length < 2)
            result = "0" + result;
        result += ":";
        if (seconds.ToString().Length < 2)
            result += "0";
        result += seconds;

        return result;
    }

    public void SetTimeLimitMode(bool enabled)
    {
        // Time mode shows the timer's parent and hides the moves label's parent; otherwise the
        // reverse.
        MovesCountLabel.transform.parent.gameObject.SetActive(!enabled);
        TimeLeftLabel.transform.parent.gameObject.SetActive(enabled);
    }

    public void ResetAll()
    {
        foreach (var item in _slots)
            Destroy(item.Value.gameObject);

        _slots.Clear();
    }

    public UICollectTaskInfo AddSlot(int chipId)
    {
        var obj = Instantiate(CollectSlotTemplate, CollectSlotsContainer, false);
        var slot = obj.GetComponent<UICollectTaskInfo>();
        slot.SetIcon(chipId);
        // Each chipId can be added only once between ResetAll calls, because Dictionary.Add throws
        // on a duplicate key.
        _slots.Add(chipId, slot);
        return slot;
    }

    public UICollectTaskInfo GetSlot(int id)
    {
        // Returns null for an unknown id.
        if (_slots.Count > 0 && _slots.TryGetValue(id, out UICollectTaskInfo slot))
            return slot;
        else
            return null;
    }

    private System.Collections.Generic.Dictionary<int, UICollectTaskInfo> _slots = new System.Collections.Generic.Dictionary<int, UICollectTaskInfo>();
}
