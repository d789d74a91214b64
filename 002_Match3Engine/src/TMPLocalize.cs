/*
 * Fills the sibling TMP_Text through Language using textKey, on enable and on each language
 * switch; an empty sheetTitle falls back to the Common sheet.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( TMP_Text ) )]
public class TMPLocalize : MonoBehaviour, ILocalize
{
	public string sheetTitle;
	public string textKey;

	#region ILocalize

	public void OnLanguageSwitch()
	{
		UpdateLocalizedText();
	}

	#endregion

	void OnEnable()
	{
		UpdateLocalizedText();
	}

	void UpdateLocalizedText()
	{
		var tmpText = GetComponent<TMP_Text>();
		
		tmpText.text =
		    Language.Get(
                textKey,
                string.IsNullOrEmpty(sheetTitle) ? "Common" : sheetTitle
		    );
        
	}
}
