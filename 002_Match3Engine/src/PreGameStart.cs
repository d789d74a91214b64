/*
 * Locks game input and shows a blocking panel, which is the last child of the object tagged
 * "Match3GameUI". Unlocking hides the panel and notifies FieldCamera.
 */
using UnityEngine;

using Match3Engine;

public class PreGameStart : MonoBehaviour
{
	public GameObject match3UI;
	public Transform blockPanel;

	#region Start
	void Start()
	{
		InitValues();
	}
	#endregion

	private void InitValues()
	{
		match3UI = GameObject.FindGameObjectWithTag("Match3GameUI");
		int childs = match3UI.transform.childCount;
		// If the tagged object has no children, GetChild(-1) throws.
		blockPanel = match3UI.transform.GetChild(childs - 1);
	}
	public void BlockInput()
	{
		InitValues();

		ControlAssistant.LockInput();
		blockPanel.gameObject.SetActive(true);
	}
	public void UnblockInput()
	{
		ControlAssistant.UnlockInput();
		blockPanel.gameObject.SetActive(false);

		MonoSingleton<FieldCamera>.Instance.SetIsShown(this);
	}
}
