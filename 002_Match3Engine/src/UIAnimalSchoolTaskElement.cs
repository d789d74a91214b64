/*
 * Fills one training-task tile from a task. A locked task gets the black-and-white material on
 * every child image, inactive ones included, and shows the locked label. An unfinished task shows
 * a progress slider, while a finished one hides it and shows a replay button. The cutscene name
 * appears only in test mode.
 */
using UnityEngine;
using TMPro;
using Training;
using UnityEngine.UI;

public class UIAnimalSchoolTaskElement : MonoBehaviour
{
	public Image iconImage;
	public Slider progressSlider;
	public TextMeshProUGUI lockedText;
	public TextMeshProUGUI progressText;
	public TextMeshProUGUI NameText;

	public Button btn;
	public Button playAnimationBtn;

	[SerializeField] private Material blackWhite;

	public void Init(UITrainingContainer.Animal.Task task)
	{
		btn.interactable = task.available;
		playAnimationBtn.gameObject.SetActive(false);
		iconImage.sprite = task.icon;
		foreach (var image in GetComponentsInChildren<Image>(true))
		{
			image.material = task.available ? null : blackWhite;
		}
		if (task.currentTasksComplete < task.goalTasksComplete)
		{
			// The slider stays hidden for a locked task even when it is unfinished.
			progressSlider.gameObject.SetActive(task.available);
			progressSlider.maxValue = task.goalTasksComplete;
			progressSlider.value = task.currentTasksComplete;
		}
		else
		{
			progressSlider.gameObject.SetActive(false);
			playAnimationBtn.gameObject.SetActive(true);
			// Shares the same event object rather than copying it, so the replay button fires the
			// main button's listeners, and listeners added later to either button fire on both.
			playAnimationBtn.onClick = btn.onClick;
        }
        progressText.text = $"{task.currentTasksComplete} / {task.goalTasksComplete}";

		lockedText.gameObject.SetActive(!task.available);

		if(MonoSingleton<TrainingController>.Instance.settings.testModeEnabled)
        {
            NameText.text = task.trainingItem.cutsceneName;
        }
        else
        {
            NameText.text = string.Empty;
        }
	}
}
