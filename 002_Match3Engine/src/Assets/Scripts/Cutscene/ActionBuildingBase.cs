/*
 * Base for cutscene actions that act on a named building. It looks the building up on demand in
 * the GameController's locations and can open the speed-up popup for the parent quest.
 */
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	internal class ActionBuildingBase : ActionBase
	{
		protected Building Building
		{
			get
			{
				// Returns null when no locations are loaded, so callers must handle a missing
				// building.
				return MonoSingleton<GameController>.Instance.Locations == null ? null : MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(BuildingName);
			}
		}

		protected void OpenSpeedUpWindow()
		{
			UISpeedUpPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UISpeedUpPopup>("SpeedUpPopup");
			// The popup callback does nothing; the action does not react to how the popup closes.
			window.OpenPopup((PopupCallbackParameters x) => { }, ParentQuest);
		}

		public string BuildingName;
	}
}
