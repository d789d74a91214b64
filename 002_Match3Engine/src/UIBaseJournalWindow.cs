/*
 * Shows or hides the InputBlocker object so callers can block and restore input.
 */
using UnityEngine;

public class UIBaseJournalWindow : UISimpleWindow
{
	public GameObject InputBlocker;

	public UIQuestJournal questJournal;

	public void BlockInput()
	{
		InputBlocker.SetActive(true);
	}

	public void UnlockInput()
	{
		InputBlocker.SetActive(false);
	}
}
