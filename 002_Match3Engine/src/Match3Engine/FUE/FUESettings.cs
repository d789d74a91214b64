/*
 * Stores the first-user-experience items. GetFUE returns the first item with any step whose
 * condition matches the level, match-3 type and type key all at once, or null if none does.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE {
	[CreateAssetMenu(menuName = "Settings/FUE/FUESettings")]
	public class FUESettings : ScriptableObject {
		public bool disableFUE;

		public string trackAdjust;
		
		[HideInInspector]
		public List<FUEItem> settings = new List<FUEItem>();

		public bool DisableFUE {
			get { return false; }
		}

		public FUEItem GetFUE (int level, Match3Type match3Type, string match3Key) {
			return settings.Find(x => 
				x.steps.Find(y => 
					y.condition.match3Level == level && 
					y.condition.match3Type == match3Type &&
					y.condition.match3TypeKey == match3Key) 
				!= null);
		}
	}
}
