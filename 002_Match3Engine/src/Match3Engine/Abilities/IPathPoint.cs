namespace Match3Engine.Abilities
{
	/// <summary>
	/// A cell of a path; Direction is the side the path goes on to.
	/// </summary>
	public interface IPathPoint
	{
		Side Direction { get; }
	}
}
