/*
 * A line exploder exposes its target slot and a settable Plague flag.
 */
namespace Match3Engine
{
	public interface ILineExploder
	{
		#region properties
		Slot TargetSlot { get; }
		bool Plague { get; set; }
		#endregion
	}
}
