/*
 * Loading window that passes opening and closing to its base class. It holds a text element for
 * the location controller's progress string, which is written only when that controller exists.
 */
using TMPro;

public class UIBundlesLoadingScreen : UIBaseWindow
{
	public TMP_Text progressTextElement;

	public override void OpenWindow()
    {
		base.OpenWindow ();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

	void UpdateProgressText(){
		var locationController = MonoSingleton<GameController>.Instance.Locations;
		if (locationController != null) {
			progressTextElement.text = locationController.GetLoadingProgressString ();
		}
	}
}
