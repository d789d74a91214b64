/*
 * Base cutscene node for tooltips, which check whether they are ready and then show themselves.
 */
using Assets.Scripts.Cutscene;

namespace Tooltips
{
  public abstract class TooltipData : Assets.Scripts.Cutscene.Node
  {
      public abstract bool IsReady();
      public abstract void Show();

      /// <summary>
      /// Readiness for a given quest name; false unless a subclass overrides it.
      /// </summary>
      public virtual bool IsReady(string targetQuestName = "") {
          
          return false;
      }
  }
}
