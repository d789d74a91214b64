/*
 * Cutscene action that gives the level loader its key, type and level number, hides the dialogue
 * bubble and cutscene view, then loads the match-3 scene and waits for the match to end. Start and
 * ForceFinish both launch the match. The end is detected either by the game controller's
 * OnMatch3Completed event or, once the match-3 scene has loaded, by the next scene change;
 * whichever comes first calls Finish and unsubscribes the handlers.
 */
using System;
using UnityEngine;
using Match3Engine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Match3")]
    public class StartMatch3Node : ActionNode
    {
        public Match3Type Match3Type;
        public string Match3Key;
        public int Level;

        public override void Start()
        {
            base.Start();

            StartMatch3();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();

            StartMatch3();
        }

        public void StartMatch3()
        {
            LevelLoadController.SetKey(Match3Key);
            LevelLoadController.SetMatch3Type(Match3Type);
            LevelLoadController.SetCurrentLevelNum(Level);

            UICharacterDialogueWindow characterDialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            characterDialogueWindow.DialogueBubble.Hide();
            characterDialogueWindow.HideCutScene();

            // The handlers are subscribed before LoadMatch3, so the first scene change after that
            // call reaches Match3Loaded.
            MonoSingleton<GameController>.Instance.OnMatch3Completed += Match3Completed;
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged += Match3Loaded;
            MonoSingleton<SceneLoader>.Instance.LoadMatch3();
        }

        /// <summary>
        /// The first scene change is the match-3 load itself, so this handler replaces itself with
        /// Match3Completed to catch the next change, when the match scene is left.
        /// </summary>
        private void Match3Loaded(string arg1, string arg2)
        {
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged -= Match3Loaded;
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged += Match3Completed;
        }

        private void Match3Completed(bool win)
        {
            Finish();
            MonoSingleton<GameController>.Instance.OnMatch3Completed -= Match3Completed;
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged -= Match3Loaded;
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged -= Match3Completed;
        }

        private void Match3Completed(string arg1, string arg2)
        {
            Finish();
            // Match3Completed(string, string) is removed from OnSceneChanged here.
            MonoSingleton<GameController>.Instance.OnMatch3Completed -= Match3Completed;
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged -= Match3Completed;
        }

        public override void Finish()
        {
            base.Finish();
        }
    }
}
