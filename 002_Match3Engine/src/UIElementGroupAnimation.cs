using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Forwards hide, show and playing checks to every child; childs must not be null.
/// </summary>
public class UIElementGroupAnimation : UIElementBaseAnimation
{
    /// <summary>
    /// Основное тело списка
    /// </summary>
    public List<UIElementBaseAnimation> childs;

    /// <summary>
    /// Метод для скрытия всего списка
    /// </summary>
    public override void HideElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        childs.ForEach(x => x.HideElement(mode));
    }

    /// <summary>
    /// Метод для показа всего списка
    /// </summary>
    public override void ShowElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        childs.ForEach(x => x.ShowElement(mode));
    }

    /// <summary>
    /// Проверка на проигрывание анимации
    /// </summary>
    public override bool IsAnimationPlaying()
    {
        // The group counts as playing while any child is still animating, and is false for an
        // empty list.
        return childs.Any(x => x.IsAnimationPlaying());
    }
}
