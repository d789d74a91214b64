/*
 * In Training mode, swaps this object's SpriteRenderer sprite to TrainingSprite at Start or
 * whenever UpdateSprite is called; other modes keep their sprite.
 */
using Match3Engine;
using UnityEngine;

/// <summary>
/// Change BG Sprite in Training
/// </summary>
public class ArtRootSpriteChange : MonoBehaviour
{
	public Sprite TrainingSprite;

	private void Start()
	{
		UpdateSprite();
	}

	public void UpdateSprite()
	{
		if (LevelLoadController.Match3Type == Match3Type.Training)
		{
			transform.GetComponent<SpriteRenderer>().sprite = TrainingSprite;
		}
	}
}
