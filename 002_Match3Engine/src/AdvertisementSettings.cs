/*
 * Editor-made asset that holds the rewarded-ad settings. It maps play types to the placement names
 * sent with each ad request and looks up a wait time for each play type.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AdvertisementSettings", menuName = "Settings/Advertisement Settings")]
public class AdvertisementSettings : ScriptableObject
{
	[System.Serializable]
	public struct AdvertisementSettingsItem
	{
		public RewardType type;

		public int value;

		public int time;
	}

	public string iconReference;

	public List<AdvertisementSettingsItem> advertisementSettings = new List<AdvertisementSettingsItem>();

	/// <summary>
	/// Resolved through the resource manager on every read, so the sprite is never cached here.
	/// </summary>
	public Sprite icon => ResourceManager.GetAssetByReference<Sprite>(iconReference);

	public AdvertisementSource Source => AdvertisementSource.Supersonic;

	/// <summary>
	/// The list is indexed by the enum's integer value, so it needs one entry per play type, in
	/// enum order. For example, a play type with value 2 reads the third item, and a value past the
	/// end throws.
	/// </summary>
	public int GetTime(PlayType type)
	{
		return advertisementSettings[(int)type].time;
	}

	public string GetPlacement(PlayType type)
	{
		// The two level-failure cases share one placement name, and every unlisted play type falls
		// back to the generic placement.
		switch (type)
		{
		case PlayType.OnQuest:
			return "Quest_Window";
		case PlayType.OnOutOfMoves:
		case PlayType.OnTryAgainLevel:
			return "Level_fail";
		case PlayType.OnGetMoreLives:
			return "Extra_life";
		default:
			return "rewardedVideo";
		}
	}
}
