/*
 * Journal tooltip base, ready whenever the configured level condition matches the current Match3
 * type, level key and level.
 */
using Assets.Scripts.Cutscene;

namespace Tooltips
{
    public abstract class TooltipOpenJournal : TooltipData
    {
      public LevelCondition.ComparerType comparerType;
      public LevelCondition levelInfo;
      public override bool IsReady()
        {
          return levelInfo.IsReady(comparerType, Match3Engine.LevelLoadController.Match3Type,
            Match3Engine.LevelLoadController.LevelKey, Match3Engine.LevelLoadController.CurrentLevel);
        }
    }
}
