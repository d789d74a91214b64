/*
 * Editor asset listing FUE definitions; GetFUE returns the first one whose conditions contain an
 * entry matching level, match3 type and key, or null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
	[System.Serializable]
    [CreateAssetMenu(menuName = "FUE/Storage")]
    public class FueMatch3Storage : ScriptableObject
	{	
		public bool disableFUE;
		public List<FUEMatch3Data> fues = new List<FUEMatch3Data>();

		public bool Disable
		{
			get
			{
				// Production builds never report FUE as disabled; disableFUE only takes effect in
				// other builds.
				if (ResourceManager.GetGeneralSettings().IsProductionBuild())
				{
					return false;
				}

				return disableFUE;
			}
		}
			
		public FUEMatch3Data GetFUE(int level, Match3Type match3Type, string match3Key)
		{
			return fues.Find(x => x.conditions.Find(y => y.level == level && y.match3Type == match3Type && y.match3Key == match3Key) != null);
		}
	}
}
