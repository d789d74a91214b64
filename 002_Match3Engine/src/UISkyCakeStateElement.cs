/*
 * Stage marker that stores its state as a StateCondition. When asked to animate, it resets both
 * stage visuals. It then fades in the open stage for the current point, or scales up the complete
 * stage for a completed one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UISkyCakeStateElement : UIEventStateElement
{


    /// <summary>
    /// Values are cast from the int passed to SetState in declaration order, so 0 is TARGET_PT and
    /// 3 is NULL.
    /// </summary>
    public enum StateCondition
    {
        TARGET_PT,
        CURRENT_PT,
        COMPLETED_PT,
        NULL
    }
    [Header("SkyCakeStateElement")]
    
    public float openAnimDuration;
    public float completeAnimDuration;

    public Vector3 completeItemScale;
    public float openItemTargenAlpha; 

    [SerializeField] private Image openStageElement;
    [SerializeField] private RectTransform completeStageElement;

    private Tween _openStageAnim;
    private Tween _completeStageAnim;

    public int CurrentState => (int)_stateCondition;

    private StateCondition _stateCondition = StateCondition.NULL;

    protected override void OnDestroy()
    {
        _openStageAnim.Kill();
        _completeStageAnim.Kill();
    }


    public void SetAnimatedState(int state, int number, bool animated = false)
    {
        if (!animated)
        {
            SetState(state, number);
            return;
        }
        
        SetState(state, number);
        // Zero alpha and zero scale are the starting point for both tweens. A TARGET_PT state
        // leaves both elements hidden.
        SetDefaultPointsValues();

        if (_stateCondition.Equals(StateCondition.CURRENT_PT))
        {
            _openStageAnim = openStageElement.DOFade(openItemTargenAlpha, openAnimDuration);
            // The fade waits completeAnimDuration, which is the length of the complete-stage scale
            // tween.
            _openStageAnim.SetDelay(completeAnimDuration);
        }
        else if (_stateCondition.Equals(StateCondition.COMPLETED_PT))
        {
            // OutBack overshoots completeItemScale slightly before settling.
            _completeStageAnim = completeStageElement.DOScale(completeItemScale, completeAnimDuration).SetEase(Ease.OutBack);
        }
    }

    public override void SetState(int state, int number)
    {
        _stateCondition = (StateCondition)state;
        base.SetState(state, number);
    }
    
    private void SetDefaultPointsValues()
    {
        openStageElement.color = new Color(1f, 1f, 1f, 0.00f);
        completeStageElement.localScale = Vector3.zero;
    }

    /// <summary>
    /// Returns true only when a state has been set and it differs from stateLocal.
    /// </summary>
    private bool IsAnimated(int stateLocal)
    {
        if (_stateCondition.Equals(StateCondition.NULL) || stateLocal.Equals((int)_stateCondition))
        {
            return false;
        }

        return true;
    }
}
