/*
 * Base for tutorial overlays built from ordered stages. Each stage shows its elements and either
 * shows a localized text box at its panel position or hides the text box.
 */
using UnityEngine;


public class UIFUEObject : MonoBehaviour
{
	protected UIGameFUEWindow _fueWindow;

	[System.Serializable]
	public class FUEObjectStage
	{
		public GameObject stageElements;
		public RectTransform textPanelPosition;
		
		public string localizationTextKey;

		public void Show(UIFUEObject fueObject)
		{
			stageElements.SetActive(true);
			if(textPanelPosition != null)
				fueObject._fueWindow.ShowTextBox(localizationTextKey, textPanelPosition);
			else
				fueObject._fueWindow.HideTextBox();
		}

		public void Hide()
		{
			stageElements.SetActive(false);
		}
	}
	
	public FUEObjectStage[] stages;

	public GameObject customTipWindow;

	public virtual void OnOpen(UIGameFUEWindow fueWindow)
	{
		// The window must be stored before SwitchStage, because Show uses it for the text box.
		_fueWindow = fueWindow;

		SwitchStage(0);
	}

	public void SwitchStage(int stageIndex)
	{
		// Only the immediately previous stage is hidden, so stages are expected to advance one at
		// a time. Index 0 hides nothing.
		if(stageIndex > 0) stages[stageIndex - 1].Hide();
		stages[stageIndex].Show(this);
	}
}
