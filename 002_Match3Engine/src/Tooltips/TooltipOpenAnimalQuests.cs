/*
 * Animal-quests tooltip; its readiness comes from the journal base's level condition.
 */
using Assets.Scripts.Cutscene;

namespace Tooltips
{
  [NodeGroup("Tooltips")]
  public class TooltipOpenAnimalQuests : TooltipOpenJournal
  {
    public override void Show()
    {
    }
  }
}
