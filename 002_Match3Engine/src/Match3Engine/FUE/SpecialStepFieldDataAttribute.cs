using UnityEngine;

namespace Match3Engine.FUE
{
	/// <summary>
	/// Marker attribute for special step fields.
	/// </summary>
	public class SpecialStepFieldDataAttribute : PropertyAttribute
	{
	}
}
