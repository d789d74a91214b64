/*
 * Unlimited lives gift that shows remaining time derived from the product count and, when applied,
 * refreshes the lives counter on the match-3 HUD or on the GameUI window.
 */
using Products;

public class UIUnlimitedLivesGift : UIBaseProduct
{
	#region Properties
	public override BaseProduct Origin
	{
		get => origin;
		set
		{
			origin = value;
			UpdateText();
		}
	}


	#endregion
	
	#region Update views

	public void UpdateText()
	{
		text.text = UnlimitedLivesReward.GetLeftTime(Origin.Count);
	}

	public override void ApplyOnUI()
	{
		if (SceneLoader.Instance.CurrentSceneName.Equals("Match3Scene"))
		{
			HUDController.Instance.RefreshInfinityLivesCounter();
		}
		else
		{
			var gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
			gameWindow.RefreshInfinityLivesCounter();
		}
	}

	#endregion	
}
