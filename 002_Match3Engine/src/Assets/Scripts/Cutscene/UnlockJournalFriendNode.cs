/*
 * Cutscene action that unlocks the journal friend friendId and finishes at once; ForceFinish also
 * unlocks before finishing, so a skipped cutscene gives the same result.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class UnlockJournalFriendNode : ActionNode
    {
        public string friendId;

        // override start when node will run
        public override void Start()
        {
            base.Start();

            UnlockJournalFriend();

            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            UnlockJournalFriend();
            base.ForceFinish();
        }

        private void UnlockJournalFriend()
        {
            // There is no guard here, so the game controller and its Journal must exist when the
            // node runs.
            MonoSingleton<GameController>.Instance.Journal.UnlockJournalFriend(friendId);
        }
    }
}
