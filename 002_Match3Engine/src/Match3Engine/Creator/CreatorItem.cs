using UnityEngine;

namespace Match3Engine.Creator
{
	/// <summary>
	/// Marks an object the level editor put on a cell; the cell removes them all when it goes.
	/// </summary>
	public class CreatorItem : MonoBehaviour
	{
	}
}
