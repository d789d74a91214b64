/*
 * Cutscene action that reveals the game window's bottom HUD elements and finishes within Start.
 */
namespace Assets.Scripts.Cutscene
{
	[System.Serializable, NodeGroup("UI")]
	public class ShowBottomHUDNode : ActionNode
	{
		public override void Start()
		{
			base.Start();

			var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
			gameWindow.ShowBottomElements();

			Finish();
		}
	}
}
