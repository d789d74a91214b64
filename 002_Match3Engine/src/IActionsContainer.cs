using Assets.Scripts.Cutscene;

/// <summary>
/// Contract for objects that are handed an ActionStage through SetActions.
/// </summary>
public interface IActionsContainer
{
    void SetActions(ActionStage stage);
}
