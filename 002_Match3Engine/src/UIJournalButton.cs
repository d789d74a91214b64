/*
 * Shows and animates a notification sign on the journal button whenever the available quests are
 * not just the final one. Start fetches the journal window once, sets its IsNewQuestReady flag and
 * checks straight away. ShowNotificationSign instead waits until the button's show animation
 * reports completion. A check scales the sign up with one DOTween sequence and, once that ends,
 * starts an endless pulse. HideNotificationSign kills both sequences and resets the scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class UIJournalButton : MonoBehaviour
{
    public UITweenMoveAnimation journalButtonAnimation;

    public Transform questNotificationSign;
    public GameObject glow;

    [Header("Sign animation parametres")]
    public float signAppeareTime;
    public float signAppeareValue;
    public float signPulseTime;
    public float signPulseValue;

    private UIQuestJournalWindow _journalWindow;
    private Sequence _showSignAnim;
    private Sequence _pulseSignAnim;
    private bool _isShownStarted;

    private void Start()
    {
        if (_journalWindow == null)
        {
            _journalWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
        }
        
        _journalWindow.IsNewQuestReady = true;
        CheckForNewQuest();
    }

    public void ShowNotificationSign()
    {
        // CheckForNewQuest removes this handler when it runs, so each subscription leads to one
        // deferred check.
        journalButtonAnimation.OnShowCompete += CheckForNewQuest;
    }

    public void HideNotificationSign()
    {
        questNotificationSign.gameObject.SetActive(false);
        glow.SetActive(false);
        // Both sequences are killed with completion, then the scale is forced to zero so the next
        // appear animation grows from nothing.
        _showSignAnim.Kill(true);
        _pulseSignAnim.Kill(true);
        questNotificationSign.localScale = Vector3.zero;
    }

    void CheckForNewQuest()
    {
        journalButtonAnimation.OnShowCompete -= CheckForNewQuest;

        // Skips the check when the only available quest is the configured maximum quest, or while
        // an appear animation is still running.
        if (IsLastQuest() != false || _isShownStarted)
        {
            return;
        }

        _isShownStarted = true;
        questNotificationSign.gameObject.SetActive(true);
        glow.SetActive(true);

        // Stops any running pulse so only one pulse loop drives the sign's scale.
        _pulseSignAnim?.Kill();
        _showSignAnim = DOTween.Sequence();
        _showSignAnim.Append(questNotificationSign.DOScale(signAppeareValue, signAppeareTime));
        // The flag clears only after the appear scale finishes, so checks made during the
        // animation are ignored.
        _showSignAnim.OnComplete(() =>
        {
            StartPulseAnim();
            _isShownStarted = false;
        });

        _showSignAnim.Play();
    }

    private void StartPulseAnim()
    {
        _pulseSignAnim = DOTween.Sequence();
        _pulseSignAnim.Append(questNotificationSign.DOScale(signPulseValue, signPulseTime));
        _pulseSignAnim.Append(questNotificationSign.DOScale(signAppeareValue, signPulseTime));
        // With -1 loops and Yoyo, the two-step scale plays forward then backward until the
        // sequence is killed.
        _pulseSignAnim.SetLoops(-1, LoopType.Yoyo);
        _pulseSignAnim.Play();
    }

    /// <summary>
    /// True only when exactly one quest is available and its Id equals the game settings' maxQuest;
    /// quests are loaded first if no pack exists yet.
    /// </summary>
    private bool IsLastQuest()
    {
        if (_journalWindow.questJournal.LastPack == null)
            _journalWindow.questJournal.UpdateQuests();

        if (_journalWindow.questJournal.LastPack.GetAvailableQuestsCount() == 1)
        {
            var ids = _journalWindow.questJournal.LastPack.GetAvailableQuests();
            if (ids[0].Id.Equals(ResourceManager.GetGameSettings().maxQuest))
            {
                return true;
            }
        }

        return false;
    }
}
