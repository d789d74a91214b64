/*
 * Popup test entry points taking a mail id, plus a mail-popup close handler; none of these methods
 * performs any action.
 */
using UnityEngine;

public class TestRewardPopup : MonoBehaviour
{
	public void TestAddMail(string mailId)
	{
	}

	public void Test(string mailId)
	{
	}

	private void OnCloseMailPopupWindow(Mail mail, PopupCallbackParameters callbackParameters)
	{
	}
}
