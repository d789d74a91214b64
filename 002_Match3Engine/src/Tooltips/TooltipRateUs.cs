/*
 * Rate-us tooltip, ready only for a named quest while the player has never rated the game; showing
 * it queues the rate-us popup.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Tooltips
{
  [NodeGroup("Tooltips")]
  public class TooltipRateUs : TooltipData
  {
    public LevelCondition.ComparerType comparerType;
    public LevelCondition levelInfo;
    public string questName;

    public override bool IsReady()
    {
      return false;
    }

    public override bool IsReady(string targetQuestName = "") {
      // Null or empty names are rejected here, so a null never reaches Equals.
      if(string.IsNullOrEmpty(targetQuestName)) {
        return false;
      }
      return !MonoSingleton<TooltipsController>.Instance.EverRatedUs &&
        targetQuestName.Equals(questName);
    }

    public override void Show()
    {
      var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIRateUsPopup>("RateUsPopup");
      window.SetScreenSource("quest_finished", "game");
      window.OpenWindowInQueue();
    }
  }
}
