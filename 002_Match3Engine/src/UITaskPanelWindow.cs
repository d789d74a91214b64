/*
 * Fills the level task panel with one entry per task and shows a character emotion to match.
 * SetData clears the old entries, makes a copy of the template for each task and asks
 * SpecialEmotionController for the reaction tied to that task's chip id. When no reaction matches,
 * it falls back to a random default emotion. Tapping the panel or pressing Escape asks the HUD
 * controller to hide it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITaskPanelWindow : UIBaseWindow {
    public Transform LevelTasks;
    public GameObject TaskInfoTemplate;

    public SpecialEmotionController emotionController;

    public float autoHideDelay = 4;

    public void SetData(Dictionary<string, KeyValuePair<int, int>> desc) {
        if(desc != null) {
            emotionController.DoDefaultEmotion();
            foreach (Transform item in LevelTasks) {
                Destroy(item.gameObject);
            }

            foreach (var item in desc) {
                var subItem = Instantiate(TaskInfoTemplate, LevelTasks, false);
                var tasksInfo = subItem.GetComponent<UICollectTaskInfo>();
                tasksInfo.SetIcon(item.Value.Key);
                // The key is a format string whose placeholder gets the task count padded with
                // spaces; the value pairs the icon id with that count.
                tasksInfo.SetData(string.Format(item.Key, " " + item.Value.Value + " "), item.Value.Value);
                emotionController.DoEmotion(item.Value.Key, true);
            }
        }
    }

    public void OnTapAction() {
        MonoSingleton<HUDController>.Instance.HideTaskPanel();
    }

    public override void TryCloseWindowByEscapeButton() {
        MonoSingleton<HUDController>.Instance.HideTaskPanel();
    }

    [System.Serializable]
    public class SpecialEmotionController {
        [SerializeField]
        protected RandomGameObject defaultEmotion;
        [SerializeField]
        protected List<SpecialEmotion> specialEmotions = new List<SpecialEmotion>();

        /// <summary>
        /// The first special emotion whose chip ids contain id wins: the default is hidden and the
        /// match shows a random variant. Entries checked before it are hidden. If nothing matches,
        /// every entry is hidden, and with setDefault the default emotion is picked again at
        /// random.
        /// </summary>
        public void DoEmotion(int id, bool setDefault = false) {
            for(int i = 0; i < specialEmotions.Count; ++i) {
                var emotion = specialEmotions[i];
                if(emotion.CanDoEmotion(id)) {
                    defaultEmotion.HideAll();
                    emotion.DoEmotion(id);
                    return;
                } else {
                    emotion.Hide();
                }
            }
            if(setDefault) {
                DoDefaultEmotion();
            }
        }

        public void DoDefaultEmotion() {
            defaultEmotion.HideAll();
            defaultEmotion.SetRandom();
        }

        [System.Serializable]
        public class SpecialEmotion {
            [SerializeField]
            protected RandomGameObject emotionController;
            [SerializeField]
            protected List<int> conditionChipIDs = new List<int>();

            public bool CanDoEmotion(int id) {
                return conditionChipIDs.Contains(id);
            }

            public void DoEmotion(int id) {
                emotionController.SetRandom();
            }

            public void Hide() {
                emotionController.HideAll();
            }
        }
    }
}
