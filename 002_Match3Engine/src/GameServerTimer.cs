/*
 * Estimates server time from the last timestamp the server reported, plus the local clock offset.
 * UpdateServerTS stores that timestamp (given in ms, divided by 1000) and its difference from
 * local time. GetCurrentServerTS adds the difference back to local time. If the estimate moves
 * more than 40 from the stored timestamp, it reports NotReliable and clamps the value, e.g. a
 * stored 1000 with an estimate of 1100 gives 1040.
 */
using UnityEngine;

public class GameServerTimer
{
	private int _serverTS;

	private int _diff;

	public void UpdateServerTS(long ts)
	{
		this._serverTS = (int)(ts / 1000L);
		this._diff = this._serverTS - DateTimeUtils.GetCurrentTime();
	}

	public GameServerTimerResult GetCurrentServerTS()
	{
		GameServerTimerResult result = default(GameServerTimerResult);
		// Zero means no update yet, so local time is returned as NotConnected.
		if (this._serverTS == 0)
		{
			result.status = GameServerTimerStatus.NotConnected;
			result.value = DateTimeUtils.GetCurrentTime();
			return result;
		}
		int value = DateTimeUtils.GetCurrentTime() + this._diff;
		if (Mathf.Abs(this._serverTS - value) > 40)
		{
			result.status = GameServerTimerStatus.NotReliable;
			result.value = Mathf.Clamp(value, this._serverTS - 40, this._serverTS + 40);
			return result;
		}
		result.status = GameServerTimerStatus.Reliable;
		result.value = value;
		return result;
	}
}
