/*
 * Runs in edit mode as well as play mode. It holds the chosen sprite, preset data, point
 * positions, completed sizes and Z rotations, gift points and an element template. Start is empty.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SkyCakePresetLoader : MonoBehaviour
{
	public AssetBundleSprite choosedSprite;
	public Presets.LineEventPointsPresetData preset;
	public List<Vector2> _stagePointsPositions;
	public List<Vector2> _stagePointsCompletedSizes;
	[SerializeField] List<float> _stagePointsCompletedZEulers;
	public List<int> _giftPoints;
	[SerializeField] private UIEventStateElement _pointItemTemplate = null;

	/// <summary>
	/// Working list and creation flag; Start does not touch them.
	/// </summary>
	List<GameObject> tempObjects = new List<GameObject>();
	private bool isAllCreated = false;

	private void Start()
	{
	}
}
