/*
 * Asset that maps each marketing event type and value to its Facebook name, Facebook group and af
 * event name. Lookups pack type and value into one int key, and the dictionary is built from the
 * serialized array on first use.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(menuName = "Settings/Adjust/AdjustAnalyticsSettings")]
public class MarketingAnalyticsSettings : ScriptableObject {
    [Serializable]
    public class EventSettings {
        public EventType type;
        public int eventValue;
        public string fbEventName;
        public FacebookEventGroup fbEventGroup;
        public string afEventName;
    }

    public enum EventType {
        BecomeDepositor = 1,
        DayXRetention = 2,
        CompleteTutorial = 3,
        SessionsOnInstallDay = 4,
        ActiveDepositorUpToLevelX = 5,
        ReachLevelX = 6,
        RewardedVideoX = 7,
        MilestoneSecondsOnRD = 8,
        InvitedXFriends = 9,
        DepositCount = 10
    }

    /// <summary>
    /// Keys are (type &lt;&lt; 16) + value. For example, DayXRetention with value 7 gives 2
    /// &lt;&lt; 16 = 131072, plus 7, which is 131079. Keys stay distinct only while values lie in
    /// 0..65535.
    /// </summary>
    private const int SHIFT_VALUE = 16; // complexValue = type << SHIFT_VALUE + eventValue
    public const int ACTIVE_DEPOSITER_LEVEL = 61;

    public enum FacebookEventGroup {
        InitiateCheckout = 1,
        TutorialCompletion = 2,
        AchievementUnlocked = 3,
        LevelAchieved = 4,

        ContentView = 5,
        Rate = 6,
        Searched = 7
    }

    [SerializeField]
    private EventSettings[] _events;

    // we need dictionary for speed up searching (~= O(1), not O(N))
    private Dictionary<int, EventSettings> _dict;

    /// <summary>
    /// Gets the event settings.
    /// </summary>
    /// <returns>The event settings.</returns>
    /// <param name="type">Type.</param>
    /// <param name="value">If group - tutorial step, day retention or just number. If unique event - 0. Default = 0</param>
    public EventSettings GetEventSettings(EventType type, int value = 0) {
        // The dictionary is built once, so edits to _events after the first lookup are not picked
        // up.
        if (_dict == null) {
            CreateDictionary();
        }
        int key = (((int)type) << SHIFT_VALUE) + value;
        // Returns null when no setting has that type and value.
        return _dict.ContainsKey(key) ? _dict[key] : null;
    }

    /// <summary>
    /// Scans every entry lazily, in dictionary order, with both bounds inclusive.
    /// </summary>
    public IEnumerable<EventSettings> GetEventSettingsRange(EventType type, int from, int to) {
        if (_dict == null) {
            CreateDictionary();
        }
        foreach (var es in _dict.Values) {
            if (es.type == type && es.eventValue >= from && es.eventValue <= to) {
                yield return es;
            }
        }
    }

    public void TestAll() {
    }

    private void CreateDictionary() {
        _dict = new Dictionary<int, EventSettings>();
        // Add throws on a repeated type and value pair, so two such entries make the build fail.
        for (int i = 0; i < _events.Length; ++i) {
            _dict.Add((((int)_events[i].type) << SHIFT_VALUE) + _events[i].eventValue, _events[i]);
        }
    }
}
