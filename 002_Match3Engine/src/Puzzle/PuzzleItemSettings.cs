/*
 * Serializable record of one puzzle item: its sprite name, a copy of a transform's local position,
 * rotation and scale taken at construction, a points array and an index.
 */
using System;
using UnityEngine;

namespace Puzzle
{
	[Serializable]
	public class PuzzleItemSettings
	{
		public string spriteName = string.Empty;
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale;
		public Vector2[] points;
		public int index;

		public PuzzleItemSettings(string spriteName, Transform itemTransform, Vector2[] points, int index)
		{
			this.spriteName = spriteName;
			this.localPosition = itemTransform.localPosition;
			this.localRotation = itemTransform.localRotation;
			this.localScale = itemTransform.localScale;
			this.points = points;
			this.index = index;
		}
	}
}
