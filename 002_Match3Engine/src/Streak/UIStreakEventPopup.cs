/*
 * Start popup for the streak event, showing its start title and text. Starting a level from it
 * passes the event to the condition popup and opens that popup.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


namespace Streak
{
	public class UIStreakEventPopup : UISpecialEventPopup
	{
		public override void OnStartLevel()
		{
			base.OnStartLevel();
			
			var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIStreakConditionPopup>("StreakConditionPopup");

			window.Init(m_SpecialEvent);
			window.OpenWindow();
		}
		
		public override void SetupPopupCondition(string conditionID = "")
		{
			titleText.text = Language.Get(m_SpecialEvent.id + ".Start.Title", "Events");
			descriptionText.text = Language.Get(m_SpecialEvent.id + ".Start.Text", "Events");
		}
	}
}
