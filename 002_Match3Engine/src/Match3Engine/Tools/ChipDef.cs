/*
 * Snapshots a chip's five lock flags (swap, destroy, gravity, match and replace) so they can be
 * written back later. Take the snapshot with the Chip constructor or Set, change the chip, then
 * call Restore. The parameterless constructor leaves every flag false.
 */
using UnityEngine;

namespace Match3Engine.Tools
{
	public class ChipDef
	{
		private bool _lockSwap;

		private bool _lockDestroy;

		private bool _lockGravity;

		private bool _lockMatch;

		private bool _lockReplace;

		public ChipDef()
		{
		}

		public ChipDef(Chip chip)
		{
			_lockSwap = chip.LockSwap;
			_lockDestroy = chip.LockDestroy;
			_lockGravity = chip.LockGravity;
			_lockMatch = chip.LockMatch;
			_lockReplace = chip.LockReplace;
		}

		public void Set(Chip chip)
		{
			_lockSwap = chip.LockSwap;
			_lockDestroy = chip.LockDestroy;
			_lockGravity = chip.LockGravity;
			_lockMatch = chip.LockMatch;
			_lockReplace = chip.LockReplace;
		}

		public void Restore(Chip chip)
		{
			chip.LockSwap = _lockSwap;
			chip.LockDestroy = _lockDestroy;
			chip.LockGravity = _lockGravity;
			chip.LockMatch = _lockMatch;
			chip.LockReplace = _lockReplace;
		}
	}
}
