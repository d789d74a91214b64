/*
 * Cutscene action that switches a named character's AI on or off and resets its animations to
 * idle, finishing in the same call. If the character or its AI is missing, it logs an error and
 * finishes without changing anything. ForceFinish runs Start before the base skip logic, so
 * skipping the node still applies the switch.
 */
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Character")]
    public class IdleEnableNode : ActionNode
    {
        public string Character;
        public bool enable;

        public override void Start()
        {
            base.Start();
            BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(Character);
            if (character == null) 
            {
                Debug.LogErrorFormat("ActionIdleEnable: do not found character by name. Name {0}", Character);
                Finish();
                return;
            }

            MainCharacterAI ai = character.CharacterAI;
            if (ai == null) 
            {
                Debug.LogErrorFormat("ActionIdleEnable: do not found MainCharacterAI Script on object. Name {0}", Character);
                Finish();
                return;
            }

            ai.Enable(enable);
            // Enabling also unpauses the AI. Disabling leaves the pause state as it was.
            if (enable) 
            {
                ai.Pause(false);
            }

            character.AnimController.ResetAllAnimationsToIdle(true);
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            Start();
            base.ForceFinish();
        }
    }
}
