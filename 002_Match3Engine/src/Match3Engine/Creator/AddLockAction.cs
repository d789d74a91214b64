/*
 * Applies the lock tool to existing slots. Add and Auto both go through AddOrRemoveLock, while
 * Remove goes through RemoveLock. Each use on an existing slot flags the field as changed.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
	public class AddLockAction : BaseCreatorAction
	{
		public CreatorActionType creatorActionType;

		public override void DoAction(CreatorSlot slot)
		{
			if (slot.exist)
			{
				CreatorFieldAssistant.main.Ischanged = true;
				switch (creatorActionType)
				{
				case CreatorActionType.Add:
				case CreatorActionType.Auto:
					slot.AddOrRemoveLock();
					break;
				case CreatorActionType.Remove:
					slot.RemoveLock();
					break;
				}
			}
		}
	}
}
