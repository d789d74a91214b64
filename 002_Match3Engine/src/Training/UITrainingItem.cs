/*
 * Shows one training item: its localized title and description, a progress bar with "current /
 * total" text, and which button panel is active, all recomputed by UpdateProgress. Setting the
 * origin fills the texts and then refreshes. The play and buy handlers forward to the item and
 * refresh again so the view follows the new state, while the cutscene handler only forwards.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Training;

namespace Training
{
    public class UITrainingItem : UIObject<TrainingItem>
    {
        public UITrainingItemContainer parentContainer;

        public Transform iconRoot;
        private Transform currentIcon;

        public UIProgressBar progressBar;

        public TMP_Text key;
        public TMP_Text description;
        public TMP_Text currentProgress;

        public GameObject progressButtonPanel;
        public GameObject readyButtonPanel;

        public GameObject finishedPanel;

        public Button play;
        
        public UIPrice price;

        public Image back;
        public Sprite completedBack;
        public Sprite defaultBack;

        protected override void OnOriginSet()
        {
            key.text = Language.Get(Origin.key + ".Key", "Training");
            description.text = Language.Get(Origin.key + ".Description", "Training");
            UpdateProgress();
        }

        private void UpdateProgress()
        {
            var upgrade = Origin.upgrade;
            progressBar.SetData(upgrade.upgrade.progress, upgrade.upgrade.currentProgress,
                upgrade.upgrade.currentProgress);
            currentProgress.text = upgrade.upgrade.currentProgress + " / " + upgrade.upgrade.progress;
            // Example: 3 of 5 gives progress true, so while the cutscene is not Finished the
            // progress panel shows; at 5 of 5 the ready panel shows instead.
            var progress = upgrade.upgrade.currentProgress < upgrade.upgrade.progress;
            // True while the cutscene state is anything but Finished; once it is Finished, the
            // completed background and the finished panel show and both button panels hide.
            var finished = Origin.cutsceneState != CutsceneState.Finished;

            back.sprite = finished ? defaultBack : completedBack;

            progressButtonPanel.SetActive(progress && finished);
            readyButtonPanel.SetActive(!progress && finished);

            price.Refresh(Origin.GetCurrentPrice());
            finishedPanel.SetActive(!finished);
        }

        public void OnPlayButtonAction()
        {
            Origin.PlayAction();
            UpdateProgress();
        }

        public void OnBuyButtonAction()
        {
            Origin.BuyAction();
            UpdateProgress();
        }

        public void OnPlayCutsceneButtonAction()
        {
            Origin.PlayCutSceneAction();
        }
    }
}
