/*
 * Sets up one animal entry in the school list from an animal record. The entry is clickable only
 * when the animal is available; otherwise the blackWhite material goes on every child image. A
 * reminder sign and glow show while the animal is available but not complete, and the name appears
 * only in test mode.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimalSchoolElement : MonoBehaviour
{
    public Image iconImage;
    public Button btn;

    public GameObject trainingReminderSign;
    public GameObject trainingReminderGlow;

    public bool hasLevelsToPlay = false;

    public TextMeshProUGUI NameText;

    [SerializeField] private Material blackWhite;

    public void Init(UITrainingContainer.Animal animal)
    {
        btn.interactable = animal.available;
        hasLevelsToPlay = animal.available && !animal.isComplete;

        // Passing true includes inactive children, so hidden images get the same material; null
        // restores the default UI material.
        var images = GetComponentsInChildren<Image>(true);
        foreach (Image img in images)
        {
            img.material = animal.available ? null : blackWhite;
        }

        iconImage.sprite = animal.IconSprite;
        if (MTools.MonoSingleton<Training.TrainingController>.Instance.settings.testModeEnabled)
        {
            NameText.text = animal.AnimalName;
        }
        else
        {
            NameText.text = string.Empty;
        }
        
        SetRemingerStatus();
    }

    private void SetRemingerStatus()
    {
        trainingReminderSign.SetActive(hasLevelsToPlay);
        trainingReminderGlow.SetActive(hasLevelsToPlay);
    }
}
