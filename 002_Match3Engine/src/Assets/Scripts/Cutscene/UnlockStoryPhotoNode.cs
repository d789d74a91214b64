/*
 * Cutscene action that unlocks story photo photoId in the game controller's journal and finishes
 * at once; ForceFinish performs the unlock too, so skipping keeps it.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class UnlockStoryPhotoNode : ActionNode
    {
        public string photoId;

        // override start when node will run
        public override void Start()
        {
            base.Start();

            UnlockStoyPhoto();

            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            // The unlock happens before the base finish logic runs.
            UnlockStoyPhoto();
            base.ForceFinish();
        }

        private void UnlockStoyPhoto()
        {
            MonoSingleton<GameController>.Instance.Journal.UnlockStoryPhoto(photoId);
        }
    }
}
