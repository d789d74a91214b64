namespace Match3Engine.Creator
{
	/// <summary>
	/// The spawn mark of a cell where new chips are born.
	/// </summary>
	public class CreatorBurnPoint : CreatorItem
	{
	}
}
