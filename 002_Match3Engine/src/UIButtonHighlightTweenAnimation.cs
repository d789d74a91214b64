/*
 * Switches every DOTweenAnimation under this object together, either on and playing or off and
 * paused.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class UIButtonHighlightTweenAnimation : MonoBehaviour
{
    private List<DOTweenAnimation> _buttonTweens;

    /// <summary>
    /// Looked up once on first use, including inactive children; tween components added later are
    /// not in the cached list.
    /// </summary>
    private List<DOTweenAnimation> ButtonTweens =>
        _buttonTweens ?? (_buttonTweens = GetComponentsInChildren<DOTweenAnimation>(true).ToList());

    public void SetActiveTweens(bool isActive)
    {
        foreach (DOTweenAnimation eachTween in ButtonTweens)
        {
            eachTween.gameObject.SetActive(isActive);
            if (isActive)
            {
                eachTween.DOPlay();
            }
            else
            {
                eachTween.DOPause();
            }
        }
    }
}
