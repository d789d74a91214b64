/*
 * Shows the state of one booster's button from the game controller: the buy button, the counter,
 * the selection mark, the effect, and a greyscale material when the booster is locked.
 * UpdateElement reads count, selection and lock and switches the parts to match. The pulse methods
 * restart or finish tween animations found by id on the same object.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIBoosterElement : MonoBehaviour
{
    /// <summary>
    /// Looked up once by id among this object's DOTweenAnimation components and then cached; while
    /// none has that id, the lookup returns null and runs again on each access.
    /// </summary>
    public DOTweenAnimation PulseAnim {
        get {
            return _pulseAnim != null ? _pulseAnim :
              (_pulseAnim = GetComponents<DOTweenAnimation>().FirstOrDefault(o => o.id == "pulse"));
        }
    }
    public DOTweenAnimation PulseCompleteAnim {
        get {
            return _pulseCompleteAnim != null ? _pulseCompleteAnim :
            (_pulseCompleteAnim = GetComponents<DOTweenAnimation>().FirstOrDefault(o => o.id == "pulseComplete"));
        }
    }

    public BoosterType boosterType;
    public TMP_Text countTextElement;
    public GameObject goBuy;
    public GameObject goCounter;
    public GameObject goMark;
    public GameObject goEffect;
    DOTweenAnimation _pulseAnim;
    DOTweenAnimation _pulseCompleteAnim;
    bool isLocked = false;

    [SerializeField] private Material blackWhite;
    [SerializeField] private Image[] images;

    public void UpdateElement()
    {
        var boosterCount = MonoSingleton<GameController>.Instance.GetBoosterCount(boosterType);
        var boosterSelected = MonoSingleton<GameController>.Instance.IsBoosterSelected(boosterType);
        isLocked = MonoSingleton<GameController>.Instance.IsBoosterLocked(boosterType);
        // Example: 3 boosters, unselected and unlocked, shows the counter with 3 plus the effect;
        // 2 locked and unselected shows only a greyed counter; 2 selected and unlocked shows only
        // the mark.
        goBuy.SetActive(!isLocked && boosterCount <= 0 && !boosterSelected);
        goCounter.SetActive(boosterCount > 0 && !boosterSelected);
        goMark.SetActive(isLocked ? false : (boosterCount > 0 ? boosterSelected : false));
        goEffect.SetActive(!isLocked && !boosterSelected);

        if (isLocked && boosterCount > 0)
        {
            goCounter.GetComponent<Image>().material = blackWhite;
        }
        else
        {
            goCounter.GetComponent<Image>().material = null;
        }

        // When the counter is hidden, the text keeps its previous value.
        if (boosterCount > 0 && boosterSelected == false)
        {
            countTextElement.text = boosterCount.ToString();
        }

        if (images.Length > 0)
        {
            CheckForLock(isLocked);
        }
    }

    public void CheckAwaliblePulse()
    {
        PulseAnim.tween.Restart(true, -1f);
    }

    public void CompletePulseAnim()
    {
        PulseCompleteAnim.tween.Restart(true, -1f);
    }

    public void SetOffPulse()
    {
        // Pausing and then completing leaves both pulses at their end state.
        PulseAnim.tween.Pause().Complete();
        PulseCompleteAnim.tween.Pause().Complete();
    }

    /// <summary>
    /// The material of images[0] stands for the whole set: an unlocked state with a normal first
    /// image returns early, a locked state greys every image, and an unlocked state after grey
    /// restores them all.
    /// </summary>
    void CheckForLock(bool locked)
    {
        if(!locked && images[0].material != blackWhite)        
            return;

        if (locked)
        {
            foreach (var image in images)
            {
                image.material = blackWhite;
            }
        }

        else if (!locked && images[0].material == blackWhite)
        {
            foreach (var image in images)
            {
                image.material = null;
            }
        }
    }
}
