/*
 * Cutscene action that unlocks the training item trainingItemKey through the TrainingController
 * and finishes inside Start.
 */
using System;
using Training;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Training")]
    public class UnlockTrainingItemNode : ActionNode
    {
        public string trainingItemKey;

        // override start when node will run
        public override void Start()
        {
            base.Start();

            UnlockTrainingItem();

            Finish();
        }

        // override finish state
        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            // ForceFinish unlocks as well, after the base logic, so skipping the cutscene still
            // grants the item.
            base.ForceFinish();
            UnlockTrainingItem();
        }

        public void UnlockTrainingItem()
        {
            MonoSingleton<TrainingController>.Instance
                .UnlockTrainingItem(trainingItemKey);
        }
    }
}
