/*
 * Opens the quest journal through the GameUI window. If openJournal is set, the node keeps running
 * until the journal window reports it is completely closed; otherwise it finishes right after
 * opening.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("UI")]
    public class OpenJournalNode : ActionNode
    {
        public bool openJournal;
        private UIQuestJournalWindow journalWindow;
        public override void Start()
        {
            base.Start();

            OpenJournal();

            if (!openJournal)
            {
                Finish();
            }
        }

        public override void Update()
        {
            // Polled every update against the window instance stored by OpenJournal.
            if (journalWindow.IsWindowCompletelyClosed())
            {
                Finish();
            }
        }

        void OpenJournal()
        {
            // This lookup only checks that the journal exists and keeps it for polling. The actual
            // opening goes through the GameUI window.
            journalWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
            if (journalWindow != null)
            {
                UIGameWindow box = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
                if (box != null)
                {
                    box.OpenJournal();
                }
            }
        }

        void OnCloseJournalWindow(PopupCallbackParameters obj)
        {
        }
    }
}
