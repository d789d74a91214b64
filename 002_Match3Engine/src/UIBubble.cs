/*
 * Map-attached bubble that follows a character's transform at an offset and is shown or hidden by
 * toggling its GameObject. Subclasses write the text through SetData.
 */
using UnityEngine;

public class UIBubble : UIMapAttachedElement
{
	public UIDialogueBubbleCharacterPoints bubbleSpots;
	public UIDialogueBubblePoints          bubblePoints;

	public float distToSpots = 1;

	public void Show(UIBubbles.BubbleSettings bubbleSettings)
	{
		// The borders rect applies for the main character or when the settings request it. The
		// settings' offset replaces the character's dialogue offset only when overrideOffset is
		// set.
		_useBordersRect = bubbleSettings.character.CharacterAI.MainCharacter || bubbleSettings.useBorders;
		SetTarget(bubbleSettings.character.transform,
			!bubbleSettings.overrideOffset ? bubbleSettings.character.dialogueOffset : bubbleSettings.offset);
		SetData(bubbleSettings.text);
		bubblePoints._target = bubbleSettings.character.transform;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		// A hidden bubble is also parked off-screen at (-1000, -1000).
		transform.position = new Vector3(-1000, -1000);
	}

	public override void LateUpdate()
	{
		base.LateUpdate();
	}

	public virtual void SetData(string text)
	{
	}
}
