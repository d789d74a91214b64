/*
 * Halloween special event asset that keeps the player's current level in the saved progress field
 * and finds the event part for the match-3 level now loaded.
 */
using Match3Engine;

namespace HalloweenEvent
{
    using UnityEngine;
    using Assets.Scripts.Cutscene;

    [CreateAssetMenu(menuName = "SpecialEvent/HalloweenEventItem")]
    public class HalloweenEventItem : SpecialEventItem
    {
        [Header("Halloween Event")]
        public int maxLevelToComplete;
        public int CurrentLevel { get; set; }

        public override void Load(EventData.SEvent sEventData)
        {
            base.Load(sEventData);
            // This runs after base.Load, so the stored progress value becomes the current level;
            // Save writes it back the same way.
            CurrentLevel = sEventData.progress;
        }

        public override void Save(EventData.SEvent sEventData)
        {
            base.Save(sEventData);
            sEventData.progress = CurrentLevel;
        }

        public HalloweenEventPart GetActivePart()
        {
            var part = GetPart<HalloweenEventPart>((x) =>
            {
                // A part is active when its match-3 type and key equal the loaded level's.
                return x.IsActive;
            });
            return part;
        }
    }
}
