/*
 * Swaps the sprite of a named object in the character dialogue window, using the configured sprite
 * type, and finishes in the same Start call. ForceFinish is not overridden in this class, so a
 * skipped step makes no sprite change from here.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Change dialogue sprite.
    /// </summary>
    [Serializable]
    public class ChangeDialogueSpriteNode : ActionNode
    {
        #region Variables    
        
        public string dialogueObjectName;
        public string spriteName;
        public DialogueGameObjectSpriteType spriteType;        
        
        private UICharacterDialogueWindow _dialogueWindow;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
         
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            _dialogueWindow.ChangeDialogueSprite(dialogueObjectName, spriteType, spriteName);

            Finish();
        }

        /// <inheritdoc />
        public override void Finish()
        {
            base.Finish();
        }

        #endregion
    }
}
