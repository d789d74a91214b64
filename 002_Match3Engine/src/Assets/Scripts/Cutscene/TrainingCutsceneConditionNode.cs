/*
 * Condition that is true when the training item with trainingItemKey exists and its cutsceneState
 * equals the expected one. Update looks the item up and caches it, and GetState only reads that
 * cache. Before the first Update, GetState therefore returns false.
 */
using System;
using Training;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Training))]
    public class TrainingCutsceneConditionNode : ConditionNode
    {
        public string trainingItemKey;
        public CutsceneState cutsceneState;
        [NonSerialized]
        TrainingItem _trainingItem;

        public override void Update()
        {
            base.Update();

            _trainingItem = MonoSingleton<TrainingController>.Instance.trainingItems.Find(x => x.key == trainingItemKey);
        }

        public override bool GetState()
        {
            return _trainingItem != null && _trainingItem.cutsceneState == cutsceneState;
        }
    }
}
