/*
 * Holds per-step tutorial settings as a ScriptableObject asset: board slot coordinates, mask and
 * popup prefabs, popup shown and hidden positions, a text key and a collect ID.
 */
using Match3Engine;

using UnityEngine;

public class FUEStepFieldState : ScriptableObject
{
	public Pos[] availSlotsPos;

	public Pos centerSlotPos;

	public Pos nearSlotPos;

	public GameObject maskPrefab;

	public GameObject popupPrefab;

	public GameObject[] prefabs;

	public Vector2 popupShownPos;

	public Vector2 popupHidePos;

	public Vector2 popupShownPos2;

	public Vector2 popupHidePos2;

	public GameObject[] popupItems;

	public string popupTextKey;

	[Header("Collect panel")]
	public int collectID;

	[System.Serializable]
	public struct Pos
	{
		public int x;

		public int y;
	}
}
