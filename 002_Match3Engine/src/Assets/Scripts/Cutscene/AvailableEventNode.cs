/*
 * Condition that is true only when an event controller exists and holds an event with key id that
 * is available and initialised; it is evaluated on every GetState call.
 */
namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Other")]
    public class AvailableEventNode : ConditionNode
    {
        public string id;

        public override bool GetState()
        {
            if(MonoSingleton<GameController>.Instance.EventController == null) return false;
            EventItem eventItem;
            return MonoSingleton<GameController>.Instance.EventController.TryGetByKey(id, out eventItem) && eventItem.IsAvailableAndInited();
        }
    }
}
