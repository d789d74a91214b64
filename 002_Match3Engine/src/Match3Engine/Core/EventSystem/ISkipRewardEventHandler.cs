/*
 * Event handler with a single parameterless callback for a skipped reward.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface ISkipRewardEventHandler : IEventHandler
    {
        void OnSkipReward();
    }
}
