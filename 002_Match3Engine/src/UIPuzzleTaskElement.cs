/*
 * Sets up one puzzle task row from a UIPuzzleContainer.Task: the icon, a greyscale material while
 * the task is unavailable, either a progress slider or a collect state, and a debug name in test
 * mode. An unfinished task shows a slider filled to current out of goal. A finished task shows the
 * collect button until the puzzle's cutscene is Finished, then the collected text.
 */
using UnityEngine;
using UnityEngine.UI;
using Puzzle;
using TMPro;

public class UIPuzzleTaskElement : MonoBehaviour
{
    public Image iconImage;
    public Slider progressSlider;

    public TextMeshProUGUI lockedText;
    public TextMeshProUGUI progressText;
    public TextMeshProUGUI puzzleCollectedText;
    public TextMeshProUGUI NameText;

    public Button additionalCollectBtn;
    public Button collectItemBtn;

    [SerializeField]
    private Material blackWhite;


    public void Init(UIPuzzleContainer.Task task)
    {
        additionalCollectBtn.interactable = task.available;
        collectItemBtn.interactable = task.available;
        // Outside test mode, a finished cutscene disables both buttons even for an available task.
        if (task.puzzleData.cutsceneState == CutsceneState.Finished &&
            !MonoSingleton<PuzzleController>.Instance.settings.testModeEnabled)
        {
            additionalCollectBtn.interactable = false;
            collectItemBtn.interactable = false;
        }

        iconImage.sprite = task.icon;
        foreach (Image componentsInChild in GetComponentsInChildren<Image>(true))
        {
            componentsInChild.material = !task.available ? blackWhite : null;
        }

        // For example, 2 of 5 shows a slider at 2 with max 5, while 5 of 5 takes the finished
        // branch.
        if (task.currentTasksComplete < task.goalTasksComplete)
        {
            // The slider appears only for available tasks.
            progressSlider.gameObject.SetActive(task.available);
            progressSlider.maxValue = task.goalTasksComplete;
            progressSlider.value = task.currentTasksComplete;
        }
        else
        {
            progressSlider.gameObject.SetActive(false);
            if (task.puzzleData.cutsceneState != CutsceneState.Finished)
            {
                collectItemBtn.gameObject.SetActive(true);
            }
            else
            {
                collectItemBtn.gameObject.SetActive(false);
                puzzleCollectedText.gameObject.SetActive(true);
            }
        }

        // The text is set in both branches, reading "2 / 5" for the example above.
        progressText.text = string.Format("{0} / {1}", task.currentTasksComplete, task.goalTasksComplete);
        if (MonoSingleton<PuzzleController>.Instance.settings.testModeEnabled)
        {
            NameText.text = task.puzzleData.cutsceneName;
        }
        else
        {
            NameText.text = string.Empty;
        }
    }
}
