/*
 * Starting a level from this popup runs the base handling, then presses the match-3 start button
 * on the "GameUI" window.
 */
namespace LineEvent
{
    public class UILinePopup : UISpecialEventPopup
    {
        public override void OnStartLevel()
        {
            base.OnStartLevel();

            var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            gameWindow.OnStartMatch3ButtonClick();
        }
    }
}
