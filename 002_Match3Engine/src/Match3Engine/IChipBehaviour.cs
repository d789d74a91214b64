namespace Match3Engine
{
	/// <summary>
	/// Marks a component that gives a chip its kind of behaviour.
	/// </summary>
	public interface IChipBehaviour
	{
	}
}
