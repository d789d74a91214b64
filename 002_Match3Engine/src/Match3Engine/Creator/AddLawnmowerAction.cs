/*
 * Using this tool on a slot leaves both the slot and the changed flag untouched.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
	public class AddLawnmowerAction : BaseCreatorAction
	{
		public override void DoAction(CreatorSlot slot)
		{
		}

		private void CreateLawnmower(CreatorSlot slot)
		{
		}
	}
}
