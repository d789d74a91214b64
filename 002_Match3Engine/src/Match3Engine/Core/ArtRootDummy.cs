/*
 * ArtRootComponent without renderers: reports layer "Default" and order 20, and ignores any layer
 * changes.
 */
namespace Match3Engine.Core
{
	public class ArtRootDummy : ArtRootComponent
	{
		public override string GetLayer()
		{
			return "Default";
		}

		public override int GetOrderLayer()
		{
			return 20;
		}

		public override void SetLayer(string layer)
		{
		}

		public override void SetOrderLayer(int layer)
		{
		}
	}
}
