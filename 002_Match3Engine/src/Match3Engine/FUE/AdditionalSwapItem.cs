/*
 * Declares an AdditionalItem subtype that adds no members of its own.
 */
using UnityEngine;

namespace Match3Engine.FUE
{
	public class AdditionalSwapItem : AdditionalItem
	{
	}
}
