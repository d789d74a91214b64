namespace Match3Engine.Creator
{
	/// <summary>
	/// Marks a bomb placed by the editor.
	/// </summary>
	public class CreatorChipBomb : CreatorItem
	{
	}
}
