/*
 * Toggles an occupant on the slot and flags the field as changed.
 */
namespace Match3Engine.Creator
{
	public class OccupantAction : BaseCreatorAction
	{
		public override void DoAction(CreatorSlot slot)
		{
			CreatorFieldAssistant.main.Ischanged = true;
			slot.AddOrRemoveOccupant();
		}
	}
}
