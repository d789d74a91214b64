/*
 * Building-state icon whose progress bar fills with the elapsed share of the quest's time on each
 * update.
 */
using Assets.Scripts.Quests;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBuildingIconBuildingState : UIBuildingIconBase
{
    public Image progressBarImage;

    protected override void UpdateState()
    {
        base.UpdateState();

        Quest quest = _parent.Parent;

        float fillAmount = (1f - (float) quest.GetRemainingTime() / quest.DurationTotal);
        // Fill is 1 - remaining / total, clamped to [minValue, 1]. Remaining 30 of 120 gives 0.75,
        // and at the start the value 0 is raised to minValue, 0.05 by default.
        progressBarImage.fillAmount = Mathf.Clamp(fillAmount, minValue, 1f);
    }
    
    public override BuildingIconType  GetIconType()
    {
        return BuildingIconType.BuildingState;
    }


    public float minValue = 0.05f;
}
