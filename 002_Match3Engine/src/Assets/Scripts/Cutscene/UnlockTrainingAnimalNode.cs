/*
 * Cutscene action that unlocks the training animal trainingAnimalName through the
 * TrainingController and finishes inside Start, so Update has nothing to do.
 */
using System;
using Training;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Training")]
    public class UnlockTrainingAnimalNode : ActionNode
    {
        public string trainingAnimalName;

        // override start when node will run
        public override void Start()
        {
            base.Start();

            UnlockTrainingAnimal();

            Finish();
        }

        public override void Update()
        {
        }


        // override finish state
        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            // The unlock runs after base.ForceFinish, so a skipped cutscene still unlocks the
            // animal, just after the base finish logic.
            base.ForceFinish();
            UnlockTrainingAnimal();
        }

        public void UnlockTrainingAnimal()
        {
            MonoSingleton<TrainingController>.Instance
                .UnlockTrainingAnimal(trainingAnimalName);
        }
    }
}
