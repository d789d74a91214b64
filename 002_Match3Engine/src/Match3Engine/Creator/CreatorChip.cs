namespace Match3Engine.Creator
{
	/// <summary>
	/// Marks a plain or empty chip placed by the editor.
	/// </summary>
	public class CreatorChip : CreatorItem
	{
	}
}
