/*
 * Memento whose Restore does nothing, leaving the originator as it is.
 */
namespace Match3Engine.Memento
{
	public class DummyMemento : IMemento
	{
		public void Restore(IOriginator originator)
		{
		}
	}
}
