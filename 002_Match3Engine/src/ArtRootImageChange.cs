/*
 * After the base sizing, picks the sprite shown on m_view from the current match-3 mode: the base
 * sprite in Training, or the special event sprite in an Event that has a reskin. In any other case
 * m_view is left unchanged.
 */
using Match3Engine;
using UnityEngine;

/// <summary>
/// Change BG Sprite in Training
/// </summary>
public class ArtRootImageChange : ArtRootImage
{
	[SerializeField]
	private UnityEngine.UI.Image m_view;
	[SerializeField]
	private Sprite SpecialEventSprite;

	private float width = 0;
	private float height = 0;

	private Vector2 imageSize;

	public bool NeedEventReskin
	{
		get
		{
			return MonoSingleton<GameController>.Instance.EventController.GetMatch3ReskinPart() != null;
		}
	}

	protected override void Start()
	{
		// Runs first so that _sprite is taken from the Image when it is unset.
		base.Start();
		UpdateSprite();
	}

	public void UpdateSprite()
	{
		var type = LevelLoadController.Match3Type;
		if (type.Equals(Match3Type.Training))
		{
			m_view.sprite = _sprite;
		}
		else if (LevelLoadController.Match3Type.Equals(Match3Type.Event) && NeedEventReskin && SpecialEventSprite != null)
			m_view.sprite = SpecialEventSprite;
	}
}
