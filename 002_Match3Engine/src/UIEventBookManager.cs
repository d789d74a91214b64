/*
 * Flips the pages of a book made of two UIFairyTalePage objects. currentPage is the visible page.
 * additionalPage is a clone created the first time OpenPage runs with Side.None, so that call must
 * come before any left or right move. A move plays a DOTween sequence that folds the outgoing half
 * away and unfolds the incoming page's opposite half. The two references are then swapped and
 * OnPageSwich is raised.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class UIEventBookManager : MonoBehaviour
{
    public event Action OnPageSwich;
    
    public enum Side
    {
        Left,
        Right,
        None
    }

    public class PageArgs
    {
        public FairyTale.Page page;
        public Side moveSide;
        public bool isLastPage;
        public UpdatePageArgs updateArgs;
    }

    public class UpdatePageArgs
    {
        public bool isLastPage;
        public int pageIndex;
        public int currentPageIndex;
    }

    [Serializable]
    public class CallBackAfterTime
    {
        public float time;
        public UnityEvent callback;
    }
    
    [SerializeField]
    private UIFairyTalePage currentPage;
    private UIFairyTalePage additionalPage;
    [Space]
    [SerializeField]
    private CallBackAfterTime _callBackAfterTime;

    private Sequence _sequence;

    public UIFairyTalePage CurrentPage => currentPage;
    
    public bool IsPlaying => _sequence != null && _sequence.IsActive() && _sequence.IsPlaying();
    
    public void OpenPage(PageArgs pageArgs)
    {
        // Kill without completing means an interrupted flip skips its swap callback, so the roles
        // of the two pages stay as they were.
        if(_sequence!=null)
        {
            _sequence.Kill();
        }
        
        if (pageArgs.moveSide == Side.None)
        {
            if (!additionalPage)
            {
                additionalPage = Instantiate(currentPage, currentPage.transform.parent);

                var ps1 = additionalPage.pointEffect.GetComponent<ParticleSystem>();
                // The listeners are added only once, when the clone is made. Each one plays a
                // specific page's particles, so both play whichever page is current.
                _callBackAfterTime.callback.AddListener(() => ps1.Play());
                var ps2 = currentPage.pointEffect.GetComponent<ParticleSystem>();
                _callBackAfterTime.callback.AddListener(() => ps2.Play());
            }

            currentPage.Init(pageArgs);
            additionalPage.gameObject.SetActive(false);
            currentPage.transform.SetAsLastSibling();
            currentPage.PointEffect.Play();
        }
        else
        {
            NextPage(pageArgs);
            // The swap runs at the end of the sequence, so at this point currentPage is still the
            // outgoing page, and its marker is cleared.
            currentPage.PointEffect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
    }

    private void NextPage(PageArgs pageArgs)
    {
        additionalPage.Init(pageArgs);
        additionalPage.gameObject.SetActive(true);
        currentPage.transform.SetAsLastSibling();
        
        _sequence = DOTween.Sequence();
        // For a Left move, the current left half folds and the new page's right half collapses
        // instantly. The new page is then brought to the front, and its right half unfolds.
        _sequence.Append(pageArgs.moveSide == Side.Left
            ? currentPage.Hide(Side.Left)
            : currentPage.Hide(Side.Right)
        );
        _sequence.Append(pageArgs.moveSide == Side.Left
            ? additionalPage.Hide(Side.Right, true)
            : additionalPage.Hide(Side.Left, true)
        );
        _sequence.AppendCallback(()=>
        {
            additionalPage.transform.SetAsLastSibling();
        });
        _sequence.Append(pageArgs.moveSide == Side.Left
            ? additionalPage.Show(Side.Right)
            : additionalPage.Show(Side.Left)
        );
        _sequence.AppendCallback(() =>
        {
            var buff = currentPage;
            currentPage = additionalPage;
            additionalPage = buff;
            additionalPage.gameObject.SetActive(false);
            if (OnPageSwich != null)
            {
                OnPageSwich();
            }
        });
        // The callback sits at an absolute time on the sequence, so it fires partway through the
        // flip no matter which steps are running then.
        _sequence.InsertCallback(_callBackAfterTime.time, () =>
        {
            _callBackAfterTime.callback.Invoke();
        });
        _sequence.Play();
    }

    private void OnDisable()
    {
        if (_sequence != null)
        {
            _sequence.Kill(false);
        }
    }
}
