/*
 * Controls one extra DOTween animation, found by animationId among the object's DOTweenAnimation
 * components. SetOffAdditionalAnim completes it and sets onClose, which blocks
 * RestartAdditionalAnim until OnStartAnim clears the flag.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class UIElementAdditionalAnimation : MonoBehaviour
{
    private DOTweenAnimation _additionalAnim;

    public string animationId;

    public bool onClose = false;

    public DOTweenAnimation AdditionalAnim
    {
        get
        {
            // The result is cached only when non-null, so the lookup repeats while no component's
            // id matches.
            return _additionalAnim != null ?
                _additionalAnim :
                (_additionalAnim = GetComponents<DOTweenAnimation>().FirstOrDefault(o => o.id == animationId));
        }
    }

    public void OnStartAnim()
    {
        onClose = false;
    }

    public void SetOffAdditionalAnim()
    {
        onClose = true;
        AdditionalAnim.tween.Pause().Complete();
    }

    public void RestartAdditionalAnim()
    {
        if (!onClose)
        {
            AdditionalAnim.tween.Restart();
        }
    }
}
