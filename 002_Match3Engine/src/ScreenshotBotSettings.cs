/*
 * Settings asset for the screenshot bot: output path, level XML, delay between screens, and a seed
 * where -1 means random.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Settings/ScreenshotBot")]
public class ScreenshotBotSettings : ScriptableObject
{
	[SerializeField]
	private bool isOn;

	public string path;

	public TextAsset match3LevelsXml;

	public float delayBetweenScreens = 10f;

	[Tooltip("-1 is Random")]
	public int randomSeed = -1;

	public bool IsOn
	{
		get
		{
			return false;
		}
	}
}
