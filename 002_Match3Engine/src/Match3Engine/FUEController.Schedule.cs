using System.Collections.Generic;

namespace Match3Engine
{
	/// <summary>
	/// Map tutorials waiting for their moment: a key is scheduled once, shown once and then
	/// cleared. The booster-unlock tutorials are shown by the level task window itself.
	/// </summary>
	public partial class FUEController
	{
		private const string UnlockBoosterKeyPrefix = "UnlockBooster_";

		private readonly List<string> _scheduledFUEs = new List<string>();

		public string GetUnlockBoosterFUEKey(BoosterType boosterType)
		{
			return UnlockBoosterKeyPrefix + boosterType;
		}

		public void ScheduleFUE(string key)
		{
			if (string.IsNullOrEmpty(key) || _scheduledFUEs.Contains(key))
				return;
			var storage = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance;
			if (storage.data != null && storage.data.fueData.IsFueCompleted(key))
				return;
			_scheduledFUEs.Add(key);
		}

		public bool IsFUEScheduled(string key)
		{
			return _scheduledFUEs.Contains(key);
		}

		public void ClearScheduledFUE(string key)
		{
			_scheduledFUEs.Remove(key);
		}

		/// <summary>
		/// No map tutorial has a start condition of its own in this game, so nothing new is
		/// scheduled here; level rewards schedule theirs with ScheduleFUE.
		/// </summary>
		public void TryScheduleNewFUE()
		{
		}

		public void TryShowScheduledFUE()
		{
			var key = _scheduledFUEs.Find(k => !k.StartsWith(UnlockBoosterKeyPrefix));
			if (key == null || !MonoSingleton<UIMainController>.HasInstance)
				return;
			var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
			if (!window || !window.HasFUE(key))
				return;
			ClearScheduledFUE(key);
			window.OpenWindow();
			window.LoadFUE(key);
		}
	}
}
