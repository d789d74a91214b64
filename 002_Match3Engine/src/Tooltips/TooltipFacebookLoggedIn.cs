/*
 * Tooltip base that is ready only when the player is logged into Facebook and the configured level
 * condition matches the current level.
 */
namespace Tooltips
{
  public abstract class TooltipFacebookLoggedIn : TooltipData
  {
      public LevelCondition.ComparerType comparerType;
      public LevelCondition levelInfo;

      public override bool IsReady()
      {
          return FacebookActions.IsFacebookLoggedIn() &&
              levelInfo.IsReady(comparerType, Match3Engine.LevelLoadController.Match3Type, Match3Engine.LevelLoadController.LevelKey, Match3Engine.LevelLoadController.CurrentLevel);
      }
  }
}
