/*
 * One entry in a goal list: an icon, a counter and open and close DOTween animations found by id
 * on the same object. The SetData overloads write the counter in different forms. RefreshData
 * redraws either the plain count or the remaining count, depending on whether the count-only
 * overload was last used. Once subscribed to its parent window, the entry plays its close tween
 * when the window closes, then unsubscribes.
 */
using DG.Tweening;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UICollectTaskInfo : MonoBehaviour
{
    public int Id;
    public int Need;
    public int Count;
    public Image Icon;
    public Image CompleteIcon;
    public Image UncompleteIcon;
    public TMP_Text Counter;

    private DOTweenAnimation _closeAnimation;
    private DOTweenAnimation _openAnimation;

    public UIBaseWindow parentWindow;

    private bool _onlyCount;

    /// <summary>
    /// Cached after the first hit; when no component has id "close" the result is null and the
    /// search repeats on each access.
    /// </summary>
    public DOTweenAnimation CloseAnimation => _closeAnimation != null
        ? _closeAnimation
        : _closeAnimation = GetComponents<DOTweenAnimation>().FirstOrDefault(o => o.id == "close");

    public DOTweenAnimation OpenAnimation => _openAnimation != null
        ? _openAnimation
        : _openAnimation = GetComponents<DOTweenAnimation>().FirstOrDefault(o => o.id == "open");

    /// <summary>
    /// Remaining amount never below zero: Need 5 with Count 7 gives 0.
    /// </summary>
    private int NeedToCollect => Mathf.Max(0, Need - Count);

    private void OnDestroy()
    {
        UnsubscribeForBaseEvents();
        transform.DOKill(true);
    }

    public void SetData(int count)
    {
        Count = count;
        Counter.text = count.ToString();
    }

    public void SetData(int count, int need)
    {
        Count = count;
        Need = need;
        
        // Only an exact match shows the complete icon; a count above Need keeps the counter, which
        // shows 0.
        if(Count != Need)
        {
            Counter.text = NeedToCollect.ToString();
        }
        else
        {
            Counter.gameObject.SetActive(false);
            CompleteIcon.gameObject.SetActive(true);
        }
    }

    public void SetData(string task, int count)
    {
        Count = count;

        if (Counter)
        {
            Counter.text = count.ToString();
        }

        // Makes RefreshData redraw in the plain-count form from now on.
        _onlyCount = true;
    }

    public void SetData(string task, int count, int need)
    {
        Count = count;
        Need = need;
        if (Counter)
        {
            // Shows progress as, for example, "3/10"; RefreshData redraws in the remaining-count
            // form instead.
            Counter.text = $"{count}/{need}";
        }
    }

    public void RefreshData()
    {
        if (_onlyCount)
        {
            SetData(Count);
        }
        else
        {
            SetData(Count, Need);
        }
    }

    public void SetIcon(int id)
    {
        Icon.sprite = ResourceManager.GetTaskSettings().GetIconByID(id);
    }

    public void SubscribeForBaseEvents()
    {
        parentWindow.OnCloseWindowAction += PlayCloseTween;
    }

    private void UnsubscribeForBaseEvents()
    {
        if (parentWindow != null)
        {
            parentWindow.OnCloseWindowAction -= PlayCloseTween;
        }
    }

    private void PlayCloseTween()
    {
        // Unsubscribes first, so a second close of the window does not replay the tween.
        UnsubscribeForBaseEvents();
        
        // The open tween is forced to its end so the close tween starts from the fully opened
        // state.
        OpenAnimation.tween.Pause().Complete();
        
        CloseAnimation.tween.Play();
    }

    public void SetUncomplete()
    {
        UncompleteIcon.gameObject.SetActive(true);
    }

    public Vector3 GetPos()
    {
        // GetComponentInChildren also checks this object itself; the result is the world-space
        // centre of the chosen rect, with z set to 0.
        var icon = GetComponentInChildren<Image>();
        var rt = (icon != null) ? icon.GetComponent<RectTransform>() : GetComponent<RectTransform>();
        var targetPos = rt.TransformPoint(rt.rect.center);
        targetPos.z = 0;
        return targetPos;
    }
}
