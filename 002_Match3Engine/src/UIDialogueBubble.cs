using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialogue bubble that writes its text into a TMP element and widens the layout for long lines.
/// </summary>
public class UIDialogueBubble : UIBubble
{
	public TMP_Text dialogueTextElement;
	private LayoutElement layElem;

	public override void SetData(string text)
	{
		base.SetData(text);

		if (!layElem)
		{
			layElem = dialogueTextElement.GetComponent<LayoutElement>();
		}

		dialogueTextElement.text = text;
		// More than 22 characters fixes the width at 400 so the text wraps; for example, 23
		// characters give 400. A value of -1 leaves the width to the content.
		if (text.Length > 22)
		{
			layElem.preferredWidth = 400;
		}
		else
		{
			layElem.preferredWidth = -1;
		}
	}
}
