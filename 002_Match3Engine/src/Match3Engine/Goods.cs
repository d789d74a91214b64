/*
 * ExtraMoves is a Goods subtype carrying a move count; Goods itself declares no members.
 */
namespace Match3Engine
{
	public class ExtraMoves : Goods
	{
		public int Count;
	}
	
	public class Goods
	{
	}
}
