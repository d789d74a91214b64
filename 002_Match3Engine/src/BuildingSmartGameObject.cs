/*
 * Switches building skins by name. Each listed component whose object name matches skinName is
 * shown and all others are hidden, instantly for Once transitions and through SetSkin otherwise. A
 * shown component that carries BuildingSkinGameObject is also updated to the parent's current
 * state. Transitions other than Once also run the building transition animation.
 */
using BuildingChildItems;
using DG.Tweening;
using UnityEngine;

public class BuildingSmartGameObject : BuildingGameObject
{
	public BuildingSkinComponent[] buildingSkinComponents;
	
	public override void UpdateSkin(string skinName, BuildingTransitionType transitionType)
	{
		foreach (BuildingSkinComponent bsc in buildingSkinComponents)
		{
			if (bsc == null) continue;

			bool activeState = skinName.Equals(bsc.name);

			if (transitionType == BuildingTransitionType.Once)
			{
				bsc.ForceSetSkin(activeState);
			}
			else
			{
				bsc.SetSkin(activeState);
			}
            if (activeState)
            {
	            BuildingSkinGameObject k = bsc.GetComponent<BuildingSkinGameObject>();
	            if (k != null)
	            {
		            k.UpdateByState(Parent.CurrentState);
	            }
            }
		}
		
		if (transitionType != BuildingTransitionType.Once)
		{
			AnimateBuildingTransition(transitionType, Parent.CurrentState, skinName);
		}

		if (_showIcons)
		{
			UpdateIcon();
		}
	}
}
