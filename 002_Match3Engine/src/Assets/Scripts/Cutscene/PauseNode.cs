/*
 * Waits either a fixed Duration in seconds or, with WaitForAnyKey set, until the accept button on
 * the character dialogue window is clicked.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class PauseNode : ActionNode
    {
        public float Duration;
        public bool WaitForAnyKey;

        private float _endTime;

        public override void Start()
        {
            base.Start();
            if (WaitForAnyKey)
            {
                UICharacterDialogueWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
                window.ShowAcceptButton(OnAcceptButtonClick);
            }
            else
            {
                // Sets a game-time deadline. For example, Time.time 10 with Duration 2.5 finishes
                // on the first update after 12.5.
                _endTime = Time.time + Duration;
            }
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            if (WaitForAnyKey)
            {
                // In key mode, only the button callback can finish the node.
                return;
            }
            if (_endTime < Time.time)
            {
                Finish();
            }
        }

        private void OnAcceptButtonClick()
        {
            Finish();
        }
    }
}
