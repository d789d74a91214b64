/*
 * Plays a named animation on an object in the character dialogue window, passing the configured
 * parameters, and finishes in the same Start call. The window is fetched from the main UI
 * controller each time Start runs.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Change dialogue animation.
    /// </summary>
    [Serializable]
    public class ChangeDialogueAnimationNode : ActionNode
    {
        #region Variables

        public string dialogueObjectName;
        public UICharacterDialogueWindow.PlayDialogueAnimationParams parameters;
        private UICharacterDialogueWindow _dialogueWindow;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
         
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            _dialogueWindow.PlayDialogueAnimation(dialogueObjectName, parameters);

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
