/*
 * Applies a background sprite action of the configured type to the character dialogue window and
 * finishes at once. When the node is force-finished instead, the same sprite is sent with the Hide
 * action whatever the configured type, so a skipped step leaves that background hidden rather than
 * shown.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Change dialogue background.
    /// </summary>
    [Serializable]
    public class ChangeDialogueBackgroundNode : ActionNode
    {
        #region Variables        

        public string spriteName;
        public DialogueObjectActionType type;
        
        private UICharacterDialogueWindow _dialogueWindow;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
         
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            _dialogueWindow.ChangeBackgroundSprite(type, spriteName);

            Finish();
        }

        /// <inheritdoc />
        public override void Finish()
        {
            base.Finish();
        }
        
        /// <inheritdoc />
        public override void ForceFinish()
        {
            base.ForceFinish();
            // The window is fetched again here because Start, which sets it, may not have run.
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            _dialogueWindow.ChangeBackgroundSprite(DialogueObjectActionType.Hide, spriteName);
        }

        #endregion
    }
}
