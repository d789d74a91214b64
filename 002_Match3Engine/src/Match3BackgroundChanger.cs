/*
 * Chooses the board background sprite from the level's match type and the current time of day.
 * Start first builds a time-of-day lookup from the serialized list, which SetDefaultBackground
 * later reads. UpdateSprite picks the training, puzzle or event sprite. If the type is Default, or
 * no sprite ended up assigned, it falls back to the time-of-day background.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Match3BackgroundChanger : ImageResizer
{
	[Serializable]
	public class DayTimeBackground
	{
		public TimeOfDay timeOfDay;
		public AssetBundleSprite background;
	}

	[SerializeField]
	private AssetBundleSprite TrainingSprite;

	[SerializeField]
	private AssetBundleSprite SpecialEventSprite;

	[SerializeField]
	private List<DayTimeBackground> backgrounds = new List<DayTimeBackground>();

	/// <summary>
	/// Filled in Start. SetDefaultBackground indexes it directly, so every time of day that can
	/// match must have an entry in the list.
	/// </summary>
	private Dictionary<TimeOfDay, Sprite> m_backgrounds = new Dictionary<TimeOfDay, Sprite>();

	public bool NeedEventReskin => MonoSingleton<GameController>.Instance.EventController.GetMatch3ReskinPart() != null;

	protected override void Start()
	{
		foreach (DayTimeBackground background in backgrounds)
		{
			// If the list repeats a time of day, the first entry is kept and later ones are
			// ignored.
			if (!m_backgrounds.ContainsKey(background.timeOfDay))
			{
				m_backgrounds.Add(background.timeOfDay, background.background.GetSource());
			}
		}
		base.Start();
	}

	public override void UpdateSprite()
	{
		if (Match3Engine.LevelLoadController.Match3Type.Equals(Match3Engine.Match3Type.Training))
		{
			m_View.sprite = TrainingSprite.GetSource();
		}
		if (Match3Engine.LevelLoadController.Match3Type.Equals(Match3Engine.Match3Type.Puzzle))
		{
			m_View.sprite = TrainingSprite.GetSource();
		}
		else if (Match3Engine.LevelLoadController.Match3Type.Equals(Match3Engine.Match3Type.Event) && NeedEventReskin && SpecialEventSprite.GetSource() != null)
		{
			m_View.sprite = SpecialEventSprite.GetSource();
		}
		else if (Match3Engine.LevelLoadController.Match3Type.Equals(Match3Engine.Match3Type.Default))
		{
			SetDefaultBackground();
		}
		// This catches a sprite source that returned null, or a case where no branch assigned
		// anything.
		if (m_View.sprite == null)
		{
			SetDefaultBackground();
		}
	}

	/// <summary>
	/// The checks are not exclusive. If several times of day match, the last one checked wins, for
	/// example Night over Day.
	/// </summary>
	private void SetDefaultBackground()
	{
		if (DateTimeUtils.IsTimeOfDay(TimeOfDay.Day))
		{
			m_View.sprite = m_backgrounds[TimeOfDay.Day];
		}
		if (DateTimeUtils.IsTimeOfDay(TimeOfDay.Evening))
		{
			m_View.sprite = m_backgrounds[TimeOfDay.Evening];
		}
		if (DateTimeUtils.IsTimeOfDay(TimeOfDay.Morning))
		{
			m_View.sprite = m_backgrounds[TimeOfDay.Morning];
		}
		if (DateTimeUtils.IsTimeOfDay(TimeOfDay.Night))
		{
			m_View.sprite = m_backgrounds[TimeOfDay.Night];
		}
	}
}
