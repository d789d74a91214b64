/*
 * Shows or hides the journal's training button. While the journal's training types still have
 * uncompleted animals, it loops a left-right head shake on the panda gift. Start and each
 * completed show animation recheck that status, and hiding stops the shake and straightens the
 * head.
 */
using DG.Tweening;
using UnityEngine;

public class UITrainingJournalButton : MonoBehaviour
{
	public UITweenMoveAnimation trainingButtonAnimation; 
	public Transform headPandaGift;
	[Header("Head animation parametres")]
	[Range(0f, 5f)]
	public float headLeftRotateTime;
	[Range(0f, 5f)]
	public float headRightRotateTime;
	[Range(0f, 5f)]
	public float headCenterRotateTime;
	[Range(0f, 5f)]
	public float headWaitForNextRotateTime;
	public Vector3 headLeftRotateValue;
	public Vector3 headRightRotateValue;

	private UIQuestJournalWindow _journalWindow = null;
	private bool _isShownStarted = false;
	private bool _isHeadAnimStarted = false;
    private Sequence _rotateHeadAnim;

	// Use this for initialization
	private void Start ()
	{
		if (_journalWindow == null)
		{
            _journalWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
		}
		// Visibility comes from the journal window, so that window must be registered under the
		// name "Journal" before Start runs.
		gameObject.SetActive(_journalWindow.CheckTrainingAvailable());
		UpdateTrainingStatus();
	}

	public void ShowButton()
	{
		if (_journalWindow.IsTrainingEnabled)
		{
			gameObject.SetActive(_journalWindow.IsTrainingEnabled);
			// The handler is subscribed just before showing, and UpdateTrainingStatus removes
			// itself, so the status check runs once per show.
			trainingButtonAnimation.OnShowCompete += UpdateTrainingStatus;
			trainingButtonAnimation.ShowElement(UIAnimationMode.Default);
		}
	}

	public void HideButton()
	{
		trainingButtonAnimation.HideElement(UIAnimationMode.Default);
		// Clearing the flag lets the next show start a fresh shake; Kill(true) completes the
		// sequence before the rotation is reset to zero.
		_isHeadAnimStarted = false;
		_rotateHeadAnim.Kill(true);
		headPandaGift.localEulerAngles = Vector3.zero;
	}

	private void UpdateTrainingStatus()
    {
	    trainingButtonAnimation.OnShowCompete -= UpdateTrainingStatus;
		// Re-initialises the training type container so HasUncompletedAnimals reflects current
		// progress.
		_journalWindow.trainingTypeContainer.Init();
		if (_journalWindow.trainingTypeContainer.HasUncompletedAnimals)
		{
			StartPulseAnim();
		}
	}

	private void StartPulseAnim()
    {
		// This guard keeps a single looping sequence, so repeated status checks while it runs do
		// nothing.
		if (_isHeadAnimStarted) return;
		_isHeadAnimStarted = true;

        _rotateHeadAnim =  DOTween.Sequence();
		_rotateHeadAnim.Append(headPandaGift.DOLocalRotate(headLeftRotateValue, headLeftRotateTime));
		_rotateHeadAnim.Append(headPandaGift.DOLocalRotate(headRightRotateValue, headRightRotateTime));
        _rotateHeadAnim.Append(headPandaGift.DOLocalRotate(Vector3.zero, headCenterRotateTime));
        // The head turns left, then right, then back to centre, with headWaitForNextRotateTime set
        // as the sequence delay and -1 loops to repeat forever.
        _rotateHeadAnim.SetDelay(headWaitForNextRotateTime);
        _rotateHeadAnim.SetLoops(-1);
        _rotateHeadAnim.Play();
    }
}
