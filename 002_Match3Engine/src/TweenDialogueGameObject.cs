/*
 * Animates a dialogue character panel with DOTween. DoAction maps each action type to a move of
 * the anchored position, plus a scale change for the active and passive states.
 * ChangeCharacterImage swaps the character prefab under imagePrefabRoot. IsActionPlaying reports
 * only on the latest move tween, since scale tweens are not tracked. OnDestroy kills the tweens on
 * both transforms.
 */
using DG.Tweening;
using UnityEngine;

public class TweenDialogueGameObject : BaseDialogueGameObject
{
    public RectTransform imagePrefabRoot;
    public Vector2 hiddenPosition;
    public Vector2 defaultPosition;
    public Vector2 activeDialoguePosition;
    public Vector2 passiveDialoguePosition;
    public float showHideDuration;
    public float activePassiveDuration;
    public float passiveScale;

    private RectTransform _rectTransform;
    private Tween _lastTween;
    private GameObject _goCharacterImage;

    public override void DoAction(DialogueObjectActionType actionType, string actionValue)
    {
        GetTweenAction(actionType);
    }

    public override void ChangeCharacterImage(DialogueGameObjectSpriteType spriteType, GameObject prefab)
    {
        if (_goCharacterImage != null)
        {
            // Destroy takes effect at the end of the frame, so the old image still exists while
            // the new one is added.
            Destroy(_goCharacterImage);
        }
        
        if (prefab == null)
        {
            return;
        }
            
        _goCharacterImage = Instantiate(prefab);

        if (_goCharacterImage != null)
        {
            // Passing false keeps the prefab's local layout relative to its new parent.
            _goCharacterImage.transform.SetParent(imagePrefabRoot, false);
			
            SetCharacterImageDirty();
        }
    }
        
    public override bool IsActionPlaying()
    {
        if (_lastTween == null)
        {
            return false;
        }

        // A killed or completed tween is inactive, and a paused one is not playing; either counts
        // as no action running.
        if (!_lastTween.IsActive() || !_lastTween.IsPlaying())
        {
            return false;
        }
        
        if (_lastTween.IsPlaying())
        {
            return true;
        }

        return false;
    }

    private void GetTweenAction(DialogueObjectActionType actionType)
    {
        // Fetched on each action; a transform that is not a RectTransform gives null here.
        _rectTransform = transform as RectTransform;

        switch (actionType)
        {
            case DialogueObjectActionType.Show:
                // Show resets the scale and snaps to the hidden spot before sliding in, so it
                // always enters from hiddenPosition.
                _rectTransform.localScale = Vector3.one;
                _rectTransform.anchoredPosition = hiddenPosition;
                MoveToPosition(defaultPosition, showHideDuration);
                break;
            case DialogueObjectActionType.Hide:
                MoveToPosition(hiddenPosition, showHideDuration);
                break;
            case DialogueObjectActionType.ForceHide:
                // ForceHide snaps without a tween and leaves _lastTween unchanged.
                _rectTransform.anchoredPosition = hiddenPosition;
                break;
            case DialogueObjectActionType.MakeActive:
                // Scale and move run together over the same duration, and only the move is stored
                // in _lastTween.
                Scale(1,activePassiveDuration);
                MoveToPosition(activeDialoguePosition, activePassiveDuration);
                break;
            case DialogueObjectActionType.MakePassive:
                Scale(passiveScale, activePassiveDuration);
                MoveToPosition(passiveDialoguePosition, activePassiveDuration);
				break;
        }
    }

    private void MoveToPosition(Vector2 targetPosition, float tweenDuration)
    {
        // Replaces the tracked reference; an earlier move that is still running is not stopped
        // here.
        _lastTween = _rectTransform.DOAnchorPos(targetPosition, tweenDuration);
    }
    
    private void Scale(float scaleValue, float tweenDuration)
    {
        // Z stays 1, so only X and Y shrink, e.g. passiveScale 0.8 gives (0.8, 0.8, 1).
        _rectTransform.DOScale(new Vector3(scaleValue, scaleValue, 1f), tweenDuration);
    }

    private void SetCharacterImageDirty()
    {
        // Turning the root off and on again re-runs OnDisable and OnEnable on it and its children,
        // after the new child is attached.
        imagePrefabRoot.gameObject.SetActive(false); 
        imagePrefabRoot.gameObject.SetActive(true);  
    }

    private void OnDestroy()
    {
        imagePrefabRoot.DOKill();
        _rectTransform.DOKill();
        _lastTween.Kill();
    }
}
