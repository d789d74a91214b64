/*
 * Follow-us tooltip, ready only through the quest-name overload while the player has never
 * followed.
 */
using Assets.Scripts.Cutscene;

namespace Tooltips
{
    [NodeGroup("Tooltips")]
    public class TooltipFollowUs : TooltipData
    {
      public LevelCondition.ComparerType comparerType;
      public LevelCondition levelInfo;
      public string questName;

        public override bool IsReady()
        {
            return false;
        }

        /// <summary>
        /// Ready when EverFollowUs is false and targetQuestName equals questName exactly (ordinal);
        /// a null name throws once the flag check passes.
        /// </summary>
        public override bool IsReady(string targetQuestName = "") {
          return !MonoSingleton<TooltipsController>.Instance.EverFollowUs &&
            targetQuestName.Equals(this.questName);
        }

        public override void Show()
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIFollowUsPopup>("FollowUsPopup");
            window.OpenWindowInQueue();
        }
    }
}
