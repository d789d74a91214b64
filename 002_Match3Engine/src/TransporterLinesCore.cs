/*
 * Scene-wide store of transporter line colors and segment prefabs. Awake publishes the instance as
 * the static Init, and if several exist the last to wake wins.
 */
using UnityEngine;

public class TransporterLinesCore : MonoBehaviour
{
	public static TransporterLinesCore Init { get; set; }

	public int[] LineIds;

	public int[] LineIdSteps;

	/// <summary>
	/// Indexed by line id minus one. LightLineColors is used the same way for unlocked segments.
	/// </summary>
	public Color[] LineColors;

	public Color[] LightLineColors;

	public GameObject horLine;

	public GameObject vertLine;

	public GameObject horStartLRLine;

	public GameObject horStartRLLine;

	public GameObject horFinalLRLine;

	public GameObject horFinalRLLine;

	public GameObject vertStartTBLine;

	public GameObject vertStartBTLine;

	public GameObject vertFinalTBLine;

	public GameObject vertFinalBTLine;

	private void Awake()
	{
		Init = this;
	}
}
