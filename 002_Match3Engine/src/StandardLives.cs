/*
 * Tracks the player's regular lives and timed infinite lives, mirroring both into the stored
 * progress. The constructor loads the life count and the infinite-lives finish time from storage.
 * AddLives, RemoveLife and AddInfiniteLives change those fields, call Save to write them to
 * progress and persist, and raise GameController events. UpdateLives drives timed recovery through
 * the stored WaitingForNextHeart flag and NextHeartRecoveryTime, and UpdateInfiniteLives sets the
 * active flag by comparing the clock with the finish time.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class StandardLives : BaseLives
{
	private const string ANALYTICS_NAME = "Lives";
	private const string artId = "StandardLives";

	public StandardLives()
	{
		Load();
	}

	public override int LivesAmount
	{
		get
		{
			return lives;
		}
	}

	public override int LivesRecoveryTimeLeft
	{
		get
		{
			// Uses the same clock as DateTimeUtils.GetCurrentTime; the result goes negative once
			// the deadline has passed and UpdateLives has not yet run.
			return MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime - DateTimeUtils.GetCurrentTime();
		}
	}

	public override int LivesRecoveryTime
	{
		get
		{
			return MonoSingleton<GameController>.Instance.GameSettings.heartRecoveryTime;
		}
	}

	public override int MaxLivesLimit
	{
		get
		{
			return MonoSingleton<GameController>.Instance.GameSettings.maxHearts;
		}
	}

	public override int InfiniteLivesFinishTime
	{
		get
		{
			return infiniteLivesFinishTime;
		}
	}

	public override string AnalyticsName
	{
		get
		{
			return ANALYTICS_NAME;
		}
	}

	public override bool IsLivesLimitReached
	{
		get
		{
			return lives >= MaxLivesLimit;
		}
	}

	override public bool IsInfiniteLivesActive
	{
		get
		{
			return base.IsInfiniteLivesActive;
		}

		set
		{
			// The event fires only on a real change of state, so repeated calls from
			// UpdateInfiniteLives with the same result stay silent.
			if (value != IsInfiniteLivesActive)
			{
				isInfiniteLivesActive = value;
				EventHelper.SafeCall(MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange, IsInfiniteLivesActive);
			}
		}
	}

	public override void AddLives(int value)
	{
		// The check reads the stored Hearts but the clamp uses the field lives; these match after
		// Load and after each Save. Example: max 5, lives 3, value 4 gives 3 + 4 > 5, so value
		// becomes 2 and lives ends at 5.
		if (MonoSingleton<StorageController>.Instance.Progress.Hearts + value > MaxLivesLimit)
		{
			value = MaxLivesLimit - lives;
		}
		// Zero or negative amounts, including a full bar where the clamp yields 0, return before
		// any save or event.
		if (value < 1)
		{
			return;
		}
		// Old is captured before the change and New after Save, so listeners get both values.
		var args = new ValueChangedArgs<int> { Old = LivesAmount };
		lives += value;
		Save();
		args.New = LivesAmount;
		MonoSingleton<GameController>.Instance.InvokeHeartsChanged(args);
	}

	public override void RemoveLife()
	{
		// At zero lives nothing happens: no save and neither event fires.
		if (lives > 0)
		{
			var args = new ValueChangedArgs<int> { Old = lives };
			lives--;
			Save();
			args.New = lives;
			MonoSingleton<GameController>.Instance.InvokeHeartsChanged(args);
			EventHelper.SafeCall(MonoSingleton<GameController>.Instance.OnLoseLife);
		}
	}

	public override void RefillLives()
	{
		if (lives < MaxLivesLimit)
		{
			int suitableRefill = MaxLivesLimit - lives;
			AddLives(suitableRefill);
		}
	}

	public override void UpdateLives()
	{		
		// While waiting, each elapsed recovery period adds one heart. When not waiting and below
		// the cap, a new wait starts one LivesRecoveryTime from now.
		if(MonoSingleton<StorageController>.Instance.Progress.WaitingForNextHeart)
		{
			ClampLivesTime();
			if (MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime < DateTimeUtils.GetCurrentTime())
			{
				// Adding a heart, moving the deadline one period on and recursing catches up on
				// several missed periods in one call. Example: period 100, deadline 50 behind the
				// clock, lives 2 of 5: a heart is added, the deadline moves to 50 ahead, and the
				// recursive call finds it not yet due.
				AddLives(1);
				if(!IsLivesLimitReached)
				{
					MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime += LivesRecoveryTime;
					UpdateLives();
				}
			}
			// Reaching the cap stops waiting; a later call below the cap starts a fresh timer.
			if (IsLivesLimitReached)
				MonoSingleton<StorageController>.Instance.Progress.WaitingForNextHeart = false;
		}
		else
			if (!IsLivesLimitReached)
		{
				MonoSingleton<StorageController>.Instance.Progress.WaitingForNextHeart = true;
				MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime = DateTimeUtils.GetCurrentTime() + LivesRecoveryTime;
		}
	}

	public override void AddInfiniteLives(int value)
	{
		if (!IsInfiniteLivesActive)
		{
			// Starting infinite lives first fills the normal lives to the cap, then records the
			// start and finish times in progress.
			RefillLives();
			infiniteLivesFinishTime = DateTimeUtils.GetCurrentTime() + value;
			MonoSingleton<StorageController>.Instance.Progress.InfinityLivesStartTime = DateTimeUtils.GetCurrentTime();
			MonoSingleton<StorageController>.Instance.Progress.InfinityLivesFinishTime = infiniteLivesFinishTime;
			IsInfiniteLivesActive = true;
		}
		else
		{
			// When already active, the event is raised with the current true state, and the extra
			// time is added to the existing finish time rather than counted from now.
			EventHelper.SafeCall(MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange, IsInfiniteLivesActive);
			infiniteLivesFinishTime += value;
			MonoSingleton<StorageController>.Instance.Progress.InfinityLivesFinishTime = infiniteLivesFinishTime;
		}
		Save();
	}

	public override void UpdateInfiniteLives()
	{
		int currentTime = DateTimeUtils.GetCurrentTime();
		// The finish time comes from Load or AddInfiniteLives; the setter raises its event only
		// when this result differs from the current flag.
		if (currentTime > infiniteLivesFinishTime)
		{
			IsInfiniteLivesActive = false;
		}
		else
		{
			IsInfiniteLivesActive = true;
		}
	}

	public override void Save()
	{
		// Both fields are written into progress before the whole storage is persisted.
		MonoSingleton<StorageController>.Instance.Progress.InfinityLivesFinishTime = this.infiniteLivesFinishTime;
		MonoSingleton<StorageController>.Instance.Progress.Hearts = this.lives;
		MonoSingleton<StorageController>.Instance.SaveAll(false);
	}

	public override void Load()
	{
		infiniteLivesFinishTime = MonoSingleton<StorageController>.Instance.Progress.InfinityLivesFinishTime;
		lives = MonoSingleton<StorageController>.Instance.Progress.Hearts;
	}

	private void ClampLivesTime()
	{
		// Pulls a stored recovery deadline that sits too far ahead of now back to this bound.
		if (MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime > DateTimeUtils.GetCurrentTime() + 43200)
		{
			MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime =
				DateTimeUtils.GetCurrentTime() + 43200;			
		}
	}

	public override UIPopupWindow GetMoreLivesPopup()
	{
		UIMoreLivesPopUp moreLivesPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIMoreLivesPopUp>("GetMoreLives");
		if (moreLivesPopup != null)
		{
			return moreLivesPopup;
		}
		return null;
	}

	public override Sprite GetLoseLifeSprite()
	{
		// Returns null when either the art database or its lose-life sprite for this lives type is
		// not found.
		LivesArtDatabase DB = MonoSingleton<AssetBundlesLoader>.Instance.GetLivesArtDatabase(null, "LivesArtDatabase");
		if (DB != null)
		{
			Sprite artSprite = DB.GetLoseLifeSprite(artId);
			if (artSprite != null)
			{
				return artSprite;
			}
		}
		return null;
	}
}
