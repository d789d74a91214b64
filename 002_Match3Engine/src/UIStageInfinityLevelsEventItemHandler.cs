/*
 * A handler for the infinity levels event that shows the current stage and moves to the next stage
 * once the current block's level count reaches its max. On first init it caches the popup and the
 * level and reward parts, then picks a visual preset by stage modulo the preset count. With a
 * preset manager the stage change waits for a step-by-step clear before the new preset is applied;
 * without one it happens at once.
 */
using UnityEngine;

public class UIStageInfinityLevelsEventItemHandler : UIInfinityLevelsEventItemHandler
{
	public TMPro.TMP_Text stageText;

	private const string STAGE_LOCALIZATION = "Infinitylevels.Stage";

	private UIInfinityLevelsPopup popup;

	private InfinityLevelEventPart levelPart;

	private InfinityLevelRewardPart rewardPart;

	public override void OnInit( InfinityLevelsEventItem item )
	{
		base.OnInit(item);
		if (!popup)
		{
			popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIInfinityLevelsPopup>("InfinityLevelsPopup");
			levelPart = item.GetPart<InfinityLevelEventPart>();
			rewardPart = item.GetPart<InfinityLevelRewardPart>();
			if ((bool)popup.presetManager)
			{
				LevelBlock block = levelPart.GetBlock();
				// For example, stage 4 with 3 presets picks preset 1, so presets cycle as stages
				// grow.
				popup.presetManager.SetPreset(block.stage % popup.presetManager.GetPresetSize());
			}
		}
	}

	public override void UpdateProgress( InfinityLevelsEventItem item )
	{
		if ((bool)levelPart)
		{
			LevelBlock block = levelPart.GetBlock();
			if ((bool)stageText)
			{
				// block.stage is shown plus one, so stage 0 displays as 1.
				stageText.text = string.Format(Language.Get("Infinitylevels.Stage", "Common"), block.stage + 1);
			}
			if (block.currentLevel >= block.maxLevel)
			{
				if ((bool)popup.presetManager)
				{
					StartCoroutine(AnimateIncreaseStage());
				}
				else
				{
					levelPart.IncreaseStage();
					popup.UpdateElements();
				}
			}
		}
	}

	private System.Collections.IEnumerator AnimateIncreaseStage()
	{
		yield return StartCoroutine(popup.presetManager.ClearStepByStepCoroutine());
		LevelBlock block = levelPart.GetBlock();
		levelPart.IncreaseStage();
		popup.presetManager.SetPreset(block.stage % popup.presetManager.GetPresetSize());
		popup.UpdateElements();
	}
}
