/*
 * Event handler contract whose one callback receives the target Slot of a block destroy.
 */
namespace Match3Engine.Core.EventSystem
{
	public interface IBlockDestroyEventHandler : IEventHandler
	{
		void OnBlockDestroy(Slot targetSlot);
	}
}
