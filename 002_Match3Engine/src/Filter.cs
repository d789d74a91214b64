/// <summary>
/// Holds a group index plus category and mask bit sets, which TileFilter.Match compares; Clone and
/// Assign copy all three fields.
/// </summary>
public class Filter
{
	public int GroupIndex;

	public int CategoryBits = 1;

	public int MaskBits = 65535;

	public Filter Clone()
	{
		return new Filter
		{
			CategoryBits = CategoryBits,
			MaskBits = MaskBits,
			GroupIndex = GroupIndex
		};
	}

	public void Assign(Filter filter)
	{
		CategoryBits = filter.CategoryBits;
		MaskBits = filter.MaskBits;
		GroupIndex = filter.GroupIndex;
	}
}
