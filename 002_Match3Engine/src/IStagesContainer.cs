/*
 * The stages list is passed by ref, so GetActionStages may replace the caller's list.
 */
using Assets.Scripts.Cutscene;
using System.Collections.Generic;

public interface IStagesContainer
{
    void GetActionStages(ref List<ActionStage> stages);
    ActionStage GetStageByName(string stageName);
}
