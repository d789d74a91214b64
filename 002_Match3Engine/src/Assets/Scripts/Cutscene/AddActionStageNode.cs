/*
 * Finds a character by name and loads a named stage from an action asset. The asset folder depends
 * on cutscenePath. The node assigns the stage to the character's AI, adds it to the AI's action
 * queue, and resets the character's animations to idle, with the reset flag controlling whether
 * the existing queue and animations are cleared. Start finishes the node straight away, whether or
 * not a character or stage was found.
 */
using System;
using UnityEngine;
using CharacterSystem;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class AddActionStageNode : ActionNode
    {
        public string characterName;
        public string idleObject;
        public string stage;
        public bool reset;
        public CutscenePath cutscenePath;
        
        private BaseCharacter character;

        private const string ACTION_SCRIPTABLE_PATH_QUESTS = "ActionsScriptableObjects";
        private const string ACTION_SCRIPTABLE_PATH_TRAINING = "Training/Cutscenes";

        private ActionStage actionStage;

        public override void Start()
        {
            base.Start();
            AddActionStage();

            // Finish runs without waiting for the queued stage to play.
            Finish();
        }

        void AddActionStage()
        {
            // An empty characterName can be filled in by the owner of the parent stage through the
            // ref parameter. That lets one asset be reused for whichever character runs it.
            if(ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(characterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref characterName);
            }
            
            character = GameController.Instance.GetCharacterByName(characterName);

            // An unknown character ends the work here, and Start still finishes the node.
            if (character == null)
            {
                return;
            }

            actionStage = ReadActionStageFromAsset(idleObject, stage);
            character.CharacterAI.AddStageToActionQueue(actionStage, reset);

            character.AnimController.ResetAllAnimationsToIdle(reset);
        }

        /// <summary>
        /// Returns null when the asset is missing or when any step of the stage lookup or setup
        /// throws.
        /// </summary>
        ActionStage ReadActionStageFromAsset(string idleObjectName, string stageName)
        {
            var actionAsset = AssetBundlesLoader.Instance.GetActionAsset(GetCutscenePath(cutscenePath), idleObjectName);

            if (actionAsset == null)
            {
                return null;
            }

            ActionStage stage;

            // If GetStageByName returns null, setting stage.Owner throws a NullReferenceException.
            // The catch logs it and returns null.
            try
            {
                stage = actionAsset.GetStageByName(stageName);
                stage.Owner = ActionStage.StageType.Character;
                stage.ActionOwner = character.CharacterAI;
                // A weight of 0 becomes 1 and any other weight is kept. For example, 5 stays 5 and
                // 0 becomes 1.
                stage.BaseWeight = stage.Weight != 0 ? stage.Weight : 1;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                return null;
            }
        
            return stage;
        }

        string GetCutscenePath(CutscenePath path)
        {
            string cutscenePath = string.Empty;

            // Any value other than Training, including Quest, resolves to the quests folder.
            switch (path)
            {
                case CutscenePath.Quest:
                    cutscenePath = ACTION_SCRIPTABLE_PATH_QUESTS;
                    break;
                
                case CutscenePath.Training:
                    cutscenePath = ACTION_SCRIPTABLE_PATH_TRAINING;
                    break;
                
                default:
                    cutscenePath = ACTION_SCRIPTABLE_PATH_QUESTS;
                    break;
            }

            return cutscenePath;
        }
    }
}
