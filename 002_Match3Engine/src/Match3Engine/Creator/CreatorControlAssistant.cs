using UnityEngine;
using UnityEngine.UI;

namespace Match3Engine.Creator
{
	/// <summary>
	/// Singleton that holds the selected palette tool and forwards slot clicks to it.
	/// </summary>
	public class CreatorControlAssistant : MonoSingleton<CreatorControlAssistant>
	{
		public BaseCreatorAction currentDelegate;

		public void DoAction(CreatorSlot slot)
		{
			// Clicks are ignored until a tool has been selected.
			if ((bool)currentDelegate)
			{
				currentDelegate.DoAction(slot);
			}
		}

		public void SetDelegate(BaseCreatorAction actionDelegagte)
		{
			if ((bool)currentDelegate)
			{
				// The previous tool is un-highlighted before the new one is highlighted.
				currentDelegate.DisActiveHover();
			}
			currentDelegate = actionDelegagte;
			currentDelegate.ActiveHover();
		}
	}
}
