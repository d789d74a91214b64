using ReferenceSO;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Анимации движения UI элементов
/// </summary>
public class UITweenMoveAnimationWithDisable : UITweenMoveAnimation
{
    /// <summary>
    /// Инициализация элемента.
    /// </summary>
    private void Awake()
    {
        // The starting active state follows isElementShown, so hidden elements do not show on the
        // first frame.
        gameObject.SetActive(isElementShown);
    }

    /// <summary>
    /// Метод для скрытия элемента
    /// </summary>
    /// <param name="mode">Режим анимации</param>
    public override void HideElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        base.HideElement(mode);

        // Deactivation is chained to the last tween so the object stays visible until the hide
        // animation ends.
        if (GetLastTween() != null)
            GetLastTween().onComplete += () => { if (!isElementShown) gameObject.SetActive(false); };
    }

    /// <summary>
    /// Метод для показа элемента
    /// </summary>
    /// <param name="mode">Режим анимации</param>
    public override void ShowElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        // Must be active before the tween starts, otherwise the show animation would play on an
        // inactive object.
        gameObject.SetActive(true);
        // The mode argument is not passed on, so base always runs with its default mode.
        base.ShowElement();
    }
}
