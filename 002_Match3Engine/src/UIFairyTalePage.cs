/*
 * Draws one book spread: a left picture and text, a right description chosen from page progress,
 * and a road of points for the page's match-3 levels, with a particle marker on the current level.
 * Show and Hide return tweens that scale one half on X for the flip animation. Init must run
 * before UpdatePage or the description property, because both read the stored page arguments.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIFairyTalePage : MonoBehaviour
{
    private const string TIME_FORMAT_DAYS = "TimerFormat.Days";
    private const string TIME_FORMAT_HOURS = "TimerFormat.Hours";
    private const string TIME_FORMAT_MINUTES = "TimerFormat.Minutes";

    private UIEventBookManager.PageArgs _pageArgs;

    [SerializeField]
    private Transform _leftPage;
    [SerializeField]
    private Transform _rightPage;

    [SerializeField]
    private GameObject _leftEndPage;
    [SerializeField]
    private GameObject _rightEndPage;
    
    [Space]
    [SerializeField]
    private Image _leftPageView;
    [Space]
    [SerializeField]
    private TMP_Text _leftPageDescription;
    [SerializeField]
    private TMP_Text _rightPageDescription;
    [Space, SerializeField]
    private TMP_Text _rightEndPageDescription;

    [Header("RoadPoints")]
    public Transform pointEffect;
    [SerializeField]
    private AssetBundleSprite _current;
    [SerializeField]
    private AssetBundleSprite _passed;
    [SerializeField]
    private AssetBundleSprite _notPassed;

    private ParticleSystem _psPointEffect;

    [SerializeField, Space]
    private float _pageTurningSpeed = 1f;
    
    [SerializeField]
    private System.Collections.Generic.List<UIFairyTaleRoadPoint> _roadPoints = new System.Collections.Generic.List<UIFairyTaleRoadPoint>();

    #region Public API

    /// <summary>
    /// Looks up the ParticleSystem on pointEffect the first time and caches it.
    /// </summary>
    public ParticleSystem PointEffect
    {
        get
        {
            if (_psPointEffect == null)
            {
                _psPointEffect = pointEffect.GetComponent<ParticleSystem>();
            }

            return _psPointEffect;
        }
    }

    private TMP_Text RightPageDescription
    {
        get
        {
            // On the last page, text goes to the end-page field when one is assigned.
            if (_pageArgs.isLastPage && _rightEndPageDescription != null)
            {
                return _rightEndPageDescription;
            }
            else
            {
                return _rightPageDescription;
            }
        }
    }

    public void Init(UIEventBookManager.PageArgs pageArgs)
    {
        _pageArgs = pageArgs;

        // Hide leaves a half at X scale 0, so both halves are reset before the page is reused.
        _leftPage.localScale = Vector3.one;
        _rightPage.localScale = Vector3.one;

        if (pageArgs.isLastPage)
        {
            // On the last page, a regular half stays visible only when no end-page replacement is
            // assigned for that side.
            _leftPage.gameObject.SetActive(_leftEndPage == null);
            _rightPage.gameObject.SetActive(_rightEndPage == null);
            if (_leftEndPage)
            {
                _leftEndPage.SetActive(true);
            }
            if (_rightEndPage)
            {
                _rightEndPage.SetActive(true);
            }
        }
        else
        {
            _leftPage.gameObject.SetActive(true);
            _rightPage.gameObject.SetActive(true);
            if (_leftEndPage)
            {
                _leftEndPage.SetActive(false);
            }
            if (_rightEndPage)
            {
                _rightEndPage.SetActive(false);
            }
        }

        InitContent();
    }

    /// <summary>
    /// Show starts the chosen half at X scale 0 and grows it over _pageTurningSpeed seconds, or in
    /// zero time when immediately is set. Side.None returns an empty sequence.
    /// </summary>
    public Tween Show(UIEventBookManager.Side pageSide, bool immediately = false)
    {
        Sequence _sequence = DOTween.Sequence();
        switch (pageSide)
        {
            case UIEventBookManager.Side.Left:
                _leftPage.localScale = new Vector3(0, 1, 1);
                _sequence.Append(_leftPage.DOScaleX(1f, immediately ? 0 : _pageTurningSpeed));
                break;
            case UIEventBookManager.Side.Right:
                _rightPage.localScale = new Vector3(0, 1, 1);
                _sequence.Append(_rightPage.DOScaleX(1f, immediately ? 0 : _pageTurningSpeed));
                break;
        }
        return _sequence;
    }

    /// <summary>
    /// Hide is the same as Show without the reset, shrinking from the current scale to 0.
    /// </summary>
    public Tween Hide(UIEventBookManager.Side pageSide, bool immediately = false)
    {
        Sequence _sequence = DOTween.Sequence();
        switch (pageSide)
        {
            case UIEventBookManager.Side.Left:
                _sequence.Append(_leftPage.DOScaleX(0f, immediately ? 0 : _pageTurningSpeed));
                break;
            case UIEventBookManager.Side.Right:
                _sequence.Append(_rightPage.DOScaleX(0f, immediately ? 0 : _pageTurningSpeed));
                break;
        }
        return _sequence;
    }
    
    private void InitContent()
    {
        _leftPageView.sprite = _pageArgs.page.leftPageSprite.GetSource();
        _leftPageView.preserveAspect = true;
        _leftPageDescription.text = _pageArgs.page.mainText.GetText();

        UpdatePage(_pageArgs.updateArgs);
        
        // Only regular pages have a road. The marker is hidden on the last page and on any page
        // whose match-3 levels are complete.
        if (!_pageArgs.isLastPage)
        {
            SetupRoad();
            pointEffect.gameObject.SetActive(!_pageArgs.page.IsMatch3Completed());
        }
        else
        {
            pointEffect.gameObject.SetActive(false);
        }
    }

    private void SetupRoad()
    {
        var dataSettings = _pageArgs.page.Match3DataSettings;
        // The level is 1-based. With level 3, points 0 and 1 are passed, point 2 is current and
        // the rest are not passed. Level 0 marks every point as not passed.
        for (var i = 0; i < _roadPoints.Count; i++)
        {
            if (i < dataSettings.level - 1)
            {
                _roadPoints[i].SetSprite(_passed.GetSource());
            }
            else if (i == dataSettings.level - 1)
            {
                var localP = pointEffect.localPosition;
                _roadPoints[i].SetSprite(_current.GetSource());
                if (pointEffect)
                {
                    // Reparenting while keeping the old local position keeps the marker at the
                    // same offset from the new point.
                    pointEffect.SetParent(_roadPoints[i].transform);
                    pointEffect.localPosition = localP;
                }
            }
            else
            {
                _roadPoints[i].SetSprite(_notPassed.GetSource());
            }
        }
    }

    /// <summary>
    /// The checks run in order: last page, then incomplete, then a completed earlier page, then the
    /// completed current page. A completed page after the current index matches no branch and keeps
    /// its old text.
    /// </summary>
    public void UpdatePage(UIEventBookManager.UpdatePageArgs updateArgs)
    {
        if (updateArgs.isLastPage)
        {
            // The branch follows updateArgs.isLastPage, but the target field follows the
            // isLastPage value stored at Init.
            RightPageDescription.text = _pageArgs.page.bookPassedText.GetText();
        }
        else
        {
            if (!_pageArgs.page.IsMatch3Completed())
            {
                RightPageDescription.text = _pageArgs.page.pageNotPassedText.GetText();
            }
            else if (updateArgs.pageIndex < updateArgs.currentPageIndex)
            {
                RightPageDescription.text = _pageArgs.page.pagePassedText.GetText();
            }
            else if (updateArgs.pageIndex == updateArgs.currentPageIndex && _pageArgs.page.IsMatch3Completed())
            {
                RightPageDescription.text = _pageArgs.page.pagePassedNextPageNotAvailableText.GetText();
            }
        }
    }

    #endregion
}
