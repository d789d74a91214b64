/*
 * Start screen for a match3 level. Each time it opens, it shows the current level number from
 * GameController. The play button asks SceneLoader to start match3 with false as the argument.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMatch3StartWindow : UISimpleWindow
{
	public RectTransform TasksListContainer;
	public GameObject TaskElevent;
	public TMP_Text MatchLevelCountText;
	public Button ButtonPlay;


	protected override void CreateWindow()
	{
		base.CreateWindow();
		
		// The click listener is registered in CreateWindow rather than OpenWindow, so reopening
		// the window does not add it again.
		ButtonPlay.onClick.AddListener(OnButtonPlayClick);		
	}

	public override void OpenWindow()
	{
		base.OpenWindow();

		MatchLevelCountText.text = MonoSingleton<GameController>.Instance.GetMatch3Level().ToString();
	}

	void AddTaskElement()
	{
		UIMatch3TaskElement el = Instantiate(TaskElevent.gameObject).GetComponent<UIMatch3TaskElement>();
		// Passing false keeps the template's local layout instead of its world position under the
		// container.
		el.transform.SetParent(TasksListContainer, false);
		el.SetTask("apple", "Collect apple");
	}

	public void OnButtonPlayClick()
	{
		MonoSingleton<SceneLoader>.Instance.TryStartMatch3(false);
	}
}
