/*
 * Marks one training item complete through the training controller, identified by a key in
 * domain.ID form, and finishes in the same Start call. ForceFinish completes the item as well, so
 * skipping the step still records completion. Update is left empty because nothing needs to happen
 * between frames.
 */
using System;
using Training;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Complete Training Item.
    /// </summary>
    [Serializable]
    [NodeGroup("Training")]
    public class CompleteTrainingItemNode : ActionNode
    {
        #region Fields

        /// <summary>
        /// Training item key = domain.ID
        /// </summary>
        public string trainingItemKey;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public CompleteTrainingItemNode() : base()
        {

        }

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
            CompleteTrainingItem();
            Finish();
        }

        /// <inheritdoc />
        public override void Update() { }

        /// <inheritdoc />
        public override void Finish()
        {
            base.Finish();
        }

        /// <inheritdoc />
        public override void ForceFinish()
        {
            base.ForceFinish();

            CompleteTrainingItem();
        }

        public void CompleteTrainingItem()
        {
            // The key goes to the controller unchanged.
            MonoSingleton<TrainingController>.Instance.CompleteTrainingItem(trainingItemKey);
        }
    }
}
