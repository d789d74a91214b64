/*
 * Replays scriptable template animations across a list of cached objects, and staggers the start
 * of each object. An editor menu action builds the cache from the plain object list and records
 * start transforms and colours. PlayAnimation creates one animation per object and template, and
 * schedules each after the chain of waited-for templates. It can also disable the object once the
 * total duration has passed. Other transitions chain on this one through CalculateDuration and
 * GetGlobalDelay.
 */
using System.Linq;
using UnityEngine;

public class BuildingTemplateTransitionAnimation : BuildingTransitionAnimation
{
    [SerializeField]
    private float _startDelay;

    [SerializeField]
    private float _delay;

    [SerializeField]
    private GameObject[] _gameObjects;

    [SerializeField]
    private CachedGameObject[] _cachedGameObjects;

    [SerializeField]
    private ScriptableAnimation[] _templateAnimations;

    [SerializeField]
    private bool _disableOnComplete;

    [SerializeField]
    private BuildingTemplateTransitionAnimation _waitForOther;

    /// <summary>
    /// Holds the animations from the latest run and is cleared on each PlayAnimation.
    /// </summary>
    private readonly System.Collections.Generic.List<IBuildingAnimation> _anims = new System.Collections.Generic.List<IBuildingAnimation>();

    public override void PlayAnimation()
    {
        gameObject.SetActive(true);
        _anims.Clear();

        var startDelay = GetGlobalDelay() + _startDelay;

        for (int i = 0; i < _cachedGameObjects.Length; i++)
        {
            var go = _cachedGameObjects[i];

            for (int j = 0; j < _templateAnimations.Length; j++)
            {
                var anim = CreateAnimationAndReset(go, _templateAnimations[j]);
                _anims.Add(anim);
                // startDelay is read when Invoke is called, so the later increment does not change
                // this entry's time.
                InvokeHelper.Invoke(() => { anim.Play(); }, startDelay);
            }

            // Example: a global delay of 0, _startDelay 0.2 and _delay 0.1 over three objects give
            // start times of 0.2, 0.3 and 0.4.
            startDelay += _delay;
        }

        // Time from this call until the last object's longest template finishes.
        Duration = CalculateDuration() + GetGlobalDelay();

        if (_disableOnComplete)
        {
            InvokeHelper.Invoke(() => { gameObject.SetActive(false); }, Duration);
        }
    }

    public override void PlayForcedAnimation()
    {
    }

    public float CalculateDuration()
    {
        // Example: three objects, _delay 0.1, longest template 1.0 and _startDelay 0.2 give 0.2 +
        // 1.0 + 0.2 = 1.4. With no cached objects the first term is negative, and Max throws on an
        // empty template array.
        float result = _delay * (_cachedGameObjects.Length - 1);
        result += _templateAnimations.Max(x => x.CalculateDuration());
        result += _startDelay;

        return result;
    }

    public float GetGlobalDelay()
    {
        return _waitForOther == null ? 0f : _waitForOther.CalculateDuration() + _waitForOther.GetGlobalDelay();
    }

    [ContextMenu("Fill Cached Game Objects")]
    public void CreateCachedGameObjects()
    {
        // Logs null slots before dropping them, so the cache holds entries only for assigned
        // objects.
        var emptyFound = System.Array.Exists(_gameObjects, x => x == null);

        if (emptyFound)
        {
            Debug.LogError("Find Building Template with null field", this);
        }

        RemoveEmptyFields();

        _cachedGameObjects = _gameObjects.Select(x => CreateCachedGameObject(x)).ToArray();
    }

    [ContextMenu("Remove Empty Fields from Game Objects List")]
    public void RemoveEmptyFields()
    {
        var notEmptyData = System.Array.FindAll(_gameObjects, x => x != null);
        _gameObjects = notEmptyData;
    }

    private CachedGameObject CreateCachedGameObject(GameObject go)
    {
        CachedGameObject result = new CachedGameObject()
        {
            gameObject         = go,
            startPosition      = go.transform.localPosition,
            startRotation      = go.transform.localEulerAngles,
            startScale         = go.transform.localScale,
        };

        var sRenderer = go.GetComponent<SpriteRenderer>();
        result.spriteRenderer   = sRenderer;

        // The start colour comes from a sprite renderer, otherwise from another renderer's
        // material; with neither, it keeps its default value.
        if (sRenderer != null) result.startColor        = sRenderer.color;
        else if (go.GetComponent<Renderer>() != null) result.startColor        = go.GetComponent<Renderer>().material.color;

        // First particle system on the object or its children; this may be null.
        result.particleSystem   = go.GetComponentInChildren<ParticleSystem>();

        return result;
    }

    private IBuildingAnimation CreateAnimationAndReset(CachedGameObject go, ScriptableAnimation tmplAnimation)
    {
        tmplAnimation.Reset(go);
        var anim = tmplAnimation.CreateAnimation(go);

        return anim;
    }
}
