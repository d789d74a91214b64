/*
 * Dialogue node that hides the speech bubble and the dialogue panel, then waits for the panel's
 * animation to stop before finishing. A forced finish hides them only when the window is fully
 * open, so skipping does not touch a window that is opening or closed.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class HideTextNode : ActionNode
    {
        private UICharacterDialogueWindow _dialogueWindow;
        public override void Start()
        {
            base.Start();
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            _dialogueWindow.DialogueBubble.Hide();
            // Uses the default argument, which gives the panel's Immediate animation mode rather
            // than Force.
            _dialogueWindow.HideDialoguePanel();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            if(_dialogueWindow.IsWindowCompletelyOpen())
            {
                _dialogueWindow.DialogueBubble.Hide();
                _dialogueWindow.HideDialoguePanel();
            }
        }

        public override void Update()
        {
            // Finishes as soon as no panel animation is playing, which may already be true on the
            // first Update.
            if(!_dialogueWindow.dialogueAnimation.IsAnimationPlaying())
            {
                Finish();
            }
        }

        private bool IsDialogueWindowOpened()
        {
            return _dialogueWindow.IsWindowVisible();
        }
    }
}
