/*
 * A dialogue bubble that follows a character. Show targets the character with its dialogue offset
 * and activates the bubble. EnableSpots changes the Spots child only when Spots exists and its
 * state differs.
 */
using CharacterSystem;
using UnityEngine;

public class UIDialogueBubbleCharacterPoints : UIMapAttachedElement
{
	public GameObject Spots;

	public void Show(BaseCharacter baseCharacterController)
	{		
		SetTarget(baseCharacterController.transform, baseCharacterController.dialogueOffset);
		gameObject.SetActive(true);
	}
	[ContextMenu("Run")]
	public void TestBubble()
	{
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void EnableSpots(bool value)
	{
		if (Spots == null || Spots.activeSelf == value)
			return;
		Spots.SetActive(value);
	}
}
