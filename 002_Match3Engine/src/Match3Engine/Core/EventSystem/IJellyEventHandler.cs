/*
 * Event handler whose one callback receives the target slot of a chip destroy.
 */
namespace Match3Engine.Core.EventSystem
{
	public interface IJellyEventHandler : IEventHandler
	{
		void OnChipDestroy(Slot targetSlot);
	}
}
