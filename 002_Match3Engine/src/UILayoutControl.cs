/*
 * Animates a grid-layout panel opening, closing and re-aligning its children by tweening the
 * grid's horizontal spacing together with an x position in one DOTween sequence. MoveTaskContent
 * and AlignTask defer their work through InvokeHelper. tweenIsPlaying is set before a move starts
 * and cleared when its sequence completes, so a move requested during another is dropped and a
 * queued alignment waits. Disabling finishes any running sequence and snaps back to the open
 * position and spacing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UILayoutControl : MonoBehaviour
{
    public Vector2 openSpacing;
    public float laySpacingValue;
    public float duration;
    public GameObject viewport;
    public bool isAlignObjects;

    [SerializeField]
    private Transform allinerObject;
    [SerializeField]
    private GridLayoutGroup myLayoutGroup;
    /// <summary>
    /// Aligner x positions indexed by child count minus one, so alignment needs one entry per
    /// possible child count.
    /// </summary>
    [SerializeField]
    private float[] allineCases;
    public AnimationCurve openCurve;
    public AnimationCurve spacingEaseOpen;
    public AnimationCurve allineCurve;
    public AnimationCurve spacingEaseAline;
    public AnimationCurve closeCurve;
    public AnimationCurve spacingEaseClose;

    [SerializeField]
    private float openMoveTarget;
    [SerializeField]
    private float closeMoveTarget;

    public bool tweenIsPlaying { get; private set; }
    public bool alignInQueue { get; private set; }

    /// <summary>
    /// Created empty in Awake so that Complete and Kill work before any move exists, then replaced
    /// by each MoveConstructor call.
    /// </summary>
    private Sequence _moveJournal;
    private int stateIndex;
    private TextAnchor tasrgetSide;

    private void Awake()
    {
        _moveJournal = DOTween.Sequence();
    }

    private void Start()
    {
        SetOpenValues();
    }

    private void OnDisable()
    {
        tweenIsPlaying = false;
        // Completing with callbacks runs the pending OnComplete, including any move or align
        // callback, before the open values are restored.
        _moveJournal.Complete(true);
        SetOpenValues();
    }

    private void OnDestroy()
    {
        _moveJournal.Kill();
    }

    private void IgnoreLayout(bool ignore = false)
    {
        // Only active LayoutElements are found; turning layout back on also recalculates the
        // grid's horizontal input right away.
        LayoutElement[] layouts = gameObject.GetComponentsInChildren<LayoutElement>();
        foreach (LayoutElement layout in layouts)
        {
            layout.ignoreLayout = ignore;
        }

        if(!ignore)
            myLayoutGroup.CalculateLayoutInputHorizontal();
    }

    private void MoveConstructor(Transform objToMove, float xPos, float laySpacingValue, float duration,
        AnimationCurve[] eases = null, System.Action callback = null)
    {
        // Spacing uses eases[0] and the x move uses eases[1], so eases needs two curves.
        _moveJournal = DOTween.Sequence();

        _moveJournal.Append(DOTween
            .To(() => myLayoutGroup.spacing,
                (x) => myLayoutGroup.spacing = x,
                new Vector2(laySpacingValue, myLayoutGroup.spacing.y), duration).SetEase(eases[0]));
        _moveJournal.Join(objToMove.DOLocalMoveX(xPos, duration).SetEase(eases[1]));

        _moveJournal.OnComplete(() =>
        {
            // The callback runs before the flag clears, so any work it starts still sees a move in
            // progress.
            EventHelper.SafeCall(callback);
            tweenIsPlaying = false;
                
        });
        _moveJournal.Play();
    }

    private void ScaleChilds()
    {
        // Scales this transform, not its children: 0.9 with exactly four children, 1 otherwise,
        // and nothing with fewer than two.
        if(transform.childCount < 2)
            return;
        
        Vector3 toScale;
        if (transform.childCount == 4)
        {
            toScale = new Vector3(0.9f, 0.9f, 1f);
        }
        else
        {
            toScale = Vector3.one;
        }

        transform.DOScale(toScale, 0.5f).SetEase(Ease.OutBack, 1.2f);
    }

    private void MoveWindow(int dirrection, TextAnchor side, int avalibleQuestes)
    {
        SetLayoutAllignment(side);
        // Opening snaps the panel and aligner to the open start and pre-scales for four (0.9) or
        // five (0.75) children. It then tweens x to 0 with laySpacingValue spacing, moving the
        // panel when aligning and only the aligner otherwise.
        if (dirrection == 0)
        {
            allinerObject.transform.localPosition = new Vector3(openMoveTarget, transform.localPosition.y,
                transform.localPosition.z);
            if (isAlignObjects)
            {
                if (transform.childCount == 4)
                {
                    transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                }
                else if (transform.childCount == 5)
                {
                    transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                }

                SetAllinerPosition();
            } 
            SetOpenValues();
            if(isAlignObjects)
                MoveConstructor(transform, 0f, laySpacingValue, duration, new [] {openCurve, openCurve});
            else
                MoveConstructor(allinerObject.transform, 0f, laySpacingValue, duration, new [] {openCurve, openCurve});
        }
        else if (dirrection == 1)
        {
            if (isAlignObjects)
            {
                SetInversePos();
            }

            // The mask is turned off so content stays visible as the panel leaves the viewport,
            // and ActiveMask turns it back on.
            if (viewport != null)
            {
                RectMask2D mask = viewport.GetComponent<RectMask2D>();
                if (mask != null)
                {
                    mask.enabled = false;
                }
            }
                
            // Closing spreads the spacing to 1000 over 0.5 s while moving to closeMoveTarget, then
            // restores the open values.
            MoveConstructor(transform, closeMoveTarget, 1000f, 0.5f, new []{spacingEaseClose, closeCurve}, SetOpenValues);
        }
    }

    private void SetOpenValues()
    {
        transform.localPosition = new Vector3(openMoveTarget, isAlignObjects ? -30f : transform.localPosition.y, 0f);
        myLayoutGroup.spacing = openSpacing;
    }

    private void SetLayoutAllignment(TextAnchor side)
    {
        myLayoutGroup.childAlignment = side;
    }

    private void SetAllinerPosition()
    {
        // Needs 1 to allineCases.Length children; for example, three children use allineCases[2].
        allinerObject.localPosition = new Vector3(allineCases[transform.childCount - 1], 0f, 0f);
    }

    private void SetInversePos()
    {
        // Mirrors the aligner so x is negative with fewer than four children and positive with
        // more than three. For example, x 120 with two children becomes -120.
        if (allinerObject.localPosition.x >= 0 && transform.childCount < 4)
        {
            allinerObject.localPosition = new Vector3(-allinerObject.localPosition.x, 0f, 0f);
        } else if (allinerObject.localPosition.x <= 0 && transform.childCount > 3)
        {
            allinerObject.localPosition = new Vector3(-allinerObject.localPosition.x, 0f, 0f);
        }
    }

    private void DoAlignTask()
    {
        // Clearing the queue flag first lets a new AlignTask queue while this alignment runs.
        alignInQueue = false;
        if (tweenIsPlaying)
        {
            Debug.LogError("Try do alline task, but something is playing already :(", gameObject);
            return;
        }
        
        IgnoreLayout(false);

        tweenIsPlaying = true;
        // Starts from allineCases[clamped count] + allineCases[0] and slides to allineCases[count
        // - 1]. With allineCases {a0..a3} and two children, it goes from a2 + a0 to a1.
        allinerObject.localPosition = new Vector3(allineCases[Mathf.Clamp(transform.childCount, 0, allineCases.Length - 1)] + allineCases[0], 0f, 0f);
        float xPos = allineCases[transform.childCount - 1];

        MoveConstructor(allinerObject, xPos, 8, 0.35f, 
            new []{transform.childCount >=3 ? spacingEaseAline : allineCurve, allineCurve},
                    () =>
         {
             SetAllinerPosition();
             ScaleChilds();
         });
    }

    private void DoImmediateAlign()
    {
        allinerObject.localPosition = new Vector3(allineCases[Mathf.Clamp(transform.childCount, 0, allineCases.Length - 1)] + allineCases[0], 0f, 0f);
    }

    public void AlignTask(bool doImmediate = false)
    {
        if (tweenIsPlaying)
        {
            Debug.LogError("Set alline task to queue", gameObject);
        }

        // Immediate alignment skips the queue check and runs even while a move is playing.
        if (doImmediate)
        {
            DoImmediateAlign();
            return;
        }
        
        // Only one deferred alignment is queued; layout stays ignored until it runs, which waits
        // for tweenIsPlaying to clear.
        if (alignInQueue)
            return;
        alignInQueue = true;
        IgnoreLayout(true);
        InvokeHelper.Invoke(DoAlignTask, new WaitUntil(() => !tweenIsPlaying));
    }
    
    public void SetAllinerStartPosition()
    {
        allinerObject.transform.localPosition = new Vector3(openMoveTarget, allinerObject.transform.localPosition.y,
            allinerObject.transform.localPosition.z);
    }

    public void ActiveMask()
    {
        if (viewport != null)
        {
            RectMask2D mask = viewport.GetComponent<RectMask2D>();
            if (mask != null)
            {
                mask.enabled = true;
            }
        }
    }
    
    public void MoveTaskContent(bool open, int avalibleQuestes = -1)
    {
        if (tweenIsPlaying)
            return;
            
        if (!tweenIsPlaying && gameObject.activeInHierarchy)
        {
            _moveJournal.Kill();
            stateIndex = open ? 0 : 1;
            
            // The grid faces MiddleRight when the panel sits left of openMoveTarget and MiddleLeft
            // otherwise.
            tasrgetSide = transform.localPosition.x < openMoveTarget ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
            // The flag is set before the deferred MoveWindow, so repeat calls are ignored until
            // its sequence completes.
            tweenIsPlaying = true;

            InvokeHelper.Invoke(() => MoveWindow(stateIndex, tasrgetSide, avalibleQuestes), new WaitUntil(() => gameObject.activeInHierarchy));
        }
    }
}
