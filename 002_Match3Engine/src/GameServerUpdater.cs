/*
 * Drives a GameServer from Unity's frame loop. After StartUpdater sets the target and enables the
 * component, Update calls CheckServer once Time.time passes NextCheckTime, and app pause, resume
 * and quit are passed to the session tracker.
 */
using UnityEngine;

public class GameServerUpdater : MonoBehaviour
{
	private GameServer _target;

	public void StartUpdater (GameServer target)
	{
		_target = target;
		enabled = true;
	}

	void Update ()
	{
		if (Time.time > _target.NextCheckTime) {			
			_target.CheckServer ();			
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{						
		if (_target == null)
			return;
		if (pauseStatus)
			_target.SessionTracker.OnAppPause ();
		else
			_target.SessionTracker.OnAppResume ();
	}

	void OnApplicationQuit ()
	{
		if (_target == null)
			return;
		_target.SessionTracker.OnAppDestroy ();
	}
}
