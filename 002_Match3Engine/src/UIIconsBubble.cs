/*
 * Bubble that turns its text into up to icons.Length sprites, one per word, loaded from the bubble
 * icon folder of the common resources bundle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIconsBubble : UIBubble
{
	public Image[] icons;

	public override void SetData(string text)
	{		
		string[] seps = {",", ".", "!", "?", ";", ":", " "};
		var splittedText = text.Split(seps, System.StringSplitOptions.RemoveEmptyEntries);

		// Each slot is cleared first and shown only when its word exists and its sprite loads;
		// words beyond the slot count are ignored.
		for(int i = 0; i < icons.Length; i++)
		{
			icons[i].sprite = null;
			icons[i].gameObject.SetActive(false);
			if (i < splittedText.Length)
			{
				var sprite = MonoSingleton<AssetBundlesLoader>.Instance
					.GetResourceAsset<Sprite>("commonresources", "UI/BubbleIcons", splittedText[i], "png");
				if (sprite)
				{
					icons[i].sprite = sprite;
					icons[i].gameObject.SetActive(true);						
				}
			}
		}
	}
}
