/*
 * Tutorial overlay for the reward chest. On open it saves its id as seen when one is set, makes
 * the chest button available and keeps a reference to that button. The action closes the tutorial
 * and then runs the chest click.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class UIFUEObjectOpenChest : UIFUEObject
{
    public string nameId;
	private UIGameWindow _mainUI;
	
	private UIRewardChestButton chestButton;

    public RectTransform taskAnchor;
    
    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);

        // An empty nameId skips saving.
        if (!string.IsNullOrEmpty(nameId))
        {
            StorageController.Instance.data.fueData.SaveFue(nameId);
        }
        
        _mainUI = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
        
        chestButton = _mainUI.rewardChestButton;
        chestButton.SetChestButtonAvailable();
    }

    public void OnChestButtonAction()
    {
        _fueWindow.CloseWindow();
        _mainUI.OnRewardChestButtonClick();
	}

	public void SetChestButtonFUEElementPosition()
    {
        // OnOpen must have run first, because chestButton is assigned there.
        taskAnchor.transform.position = chestButton.transform.position;
	}
}
