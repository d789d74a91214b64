/*
 * Mail popup that instantiates the origin mail's prefab under window_base on open and hands it the
 * mail, then destroys that instance on close. The origin must be set before OpenWindow.
 */
using UnityEngine;

public class UIMailPopup : UIPopupWindow
{

    public Mails.MailInfo origin;
    public Transform window_base;

    private UIMailObject source;

	public override void OpenWindow()
	{
        base.OpenWindow();

        source = Instantiate(origin.GetPrefab(), window_base, false);
        source.SetOrigin(origin);
    }

    public override void CloseWindow()
	{
        base.CloseWindow();

        Destroy(source.gameObject);
    }
}
