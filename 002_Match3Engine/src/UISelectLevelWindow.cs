/*
 * Level picker that builds LevelsCount buttons the first time it opens, once LevelLoadController
 * has an instance. A click loads that level, shows the field camera and closes the window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Match3Engine;

public class UISelectLevelWindow : UIBaseWindow
{
	public int LevelsCount;

	public GameObject LevelButtonTemplate;
	public Transform ChildsContainer;

	private bool buttonsCreated;
	
	public override void OpenWindow()
	{
		StartCoroutine(WaitToLevelLoaderInit());
		base.OpenWindow();
	}

	IEnumerator WaitToLevelLoaderInit()
	{
		while (!LevelLoadController.HasInstance)
			yield return 0;

		// Reopening reuses the buttons built the first time instead of adding another set.
		if (this.buttonsCreated)
			yield break;
		this.buttonsCreated = true;
		
		for (int i = 0; i < this.LevelsCount; i++)
		{
			GameObject btn = Instantiate(this.LevelButtonTemplate);
			btn.transform.parent = this.ChildsContainer;

			// GetAction takes i as a parameter, so each listener keeps its own number; a lambda
			// over the shared for-loop variable would see its final value.
			btn.GetComponent<Button>().onClick.AddListener(GetAction(i));
			// Labels are zero-based, matching the number passed to LoadLevel.
			btn.GetComponentInChildren<TMP_Text>().text = i.ToString();
		}
	}

	UnityEngine.Events.UnityAction GetAction(int levelNum)
	{
		return delegate ()
		{
			StartLevel(levelNum);
		};
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	public void StartLevel(int levelNum)
	{
		LevelLoadController.LoadLevel(levelNum);
		FieldCamera.Instance.ShowField();

		this.CloseWindow();
	}
}
