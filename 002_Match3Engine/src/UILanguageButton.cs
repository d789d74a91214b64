/*
 * Holds the parts of one language button that the language menu fills in and wires up.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UILanguageButton : MonoBehaviour
{
	public Button button;
	public Image icon;
	public TMP_Text text;
	public Toggle toggle;
}
