/*
 * Declares an FUEItem subtype with no members, grouped under "FUE" by NodeGroup.
 */
using UnityEngine;

using Assets.Scripts.Cutscene;

namespace Match3Engine.FUE
{
	[NodeGroup("FUE")]
	public class FUESettingsItem : FUEItem
	{
	}
}
