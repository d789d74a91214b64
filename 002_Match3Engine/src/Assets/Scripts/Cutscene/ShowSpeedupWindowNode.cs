/*
 * Action node in the UI group; it adds no members, so ActionNode supplies all of its behavior.
 */
namespace Assets.Scripts.Cutscene
{
	[System.Serializable, NodeGroup("UI")]
	public class ShowSpeedupWindowNode : ActionNode
	{
	}
}
