/*
 * Shows one icon per booster bought before a level, cloned from a template into a layout. Add and
 * Remove keep the boosters list in step with the icons, and a removed icon shrinks away before it
 * is destroyed. IsReady reports whether the game has a booster selected and the current level's
 * balance has a nonzero booster step.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
	public class UIBoughtBoosterPanel : MonoBehaviour
	{
		[SerializeField]
		UIBonusBomb templateBonusBomb;
		
		[SerializeField]
		Transform layout;
		
		List<UIBonusBomb> boosters = new List<UIBonusBomb>();
    	
        public bool IsReady
        {
            get
            {
                // Returns false instead of throwing while the game controller or the level balance
                // does not exist yet.
                if (!MonoSingleton<GameController>.HasInstance)
                    return false;
                if (LevelLoadController.currLevelBalance == null)
                    return false;
                    
                var res = MonoSingleton<GameController>.Instance.IsAnyBoosterSelected() && LevelLoadController.currLevelBalance.boosterStep != 0;
                return res;
            }
        }
        
        public void Add(BoosterType type) {
			var item = this.InstantiateClone(templateBonusBomb, layout, Sibling.SetAsLastSibling);
            item.BoosterType = type;
			boosters.Add(item);
		}
		
		public void Remove(BoosterType type) {
			// Only the first icon of that type is removed per call, so two boosters of the same
			// type need two calls.
			var item = boosters.Find( x => x.BoosterType == type);
			if (item) {
				// Taken off the list before the animation starts, so a later Remove of the same
				// type finds the next icon straight away.
				boosters.Remove(item);
				OnBoosterRemoved(item);
			}
		}

        private void OnBoosterRemoved(UIBonusBomb booster)
        {
			booster.transform.DOScale(0.1f, 0.25f).OnComplete(()=>
                                                              {
				Destroy(booster.gameObject);
                            });
        }
	}

}
