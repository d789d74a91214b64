/*
 * Event handler whose one callback receives the HoneyAbility being destroyed.
 */
using Match3Engine.Abilities;
using Match3Engine;

namespace Match3Engine.Core.EventSystem
{
	public interface IHoneyEventHandler : IEventHandler
	{
		void OnHoneyDestroy(HoneyAbility target);
	}
}
