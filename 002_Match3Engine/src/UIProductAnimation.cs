/*
 * Gathers DOTweenAnimation components from each target into three groups by id, namely "open",
 * "close" and the configurable additionalID, and replays a whole group on request. Awake appends
 * to the lists, so entries already assigned in the inspector remain alongside the found ones.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UIProductAnimation : MonoBehaviour
{
    public List<DOTweenAnimation> _openAnimations = new List<DOTweenAnimation>();
    public List<DOTweenAnimation> _additionalAnimations = new List<DOTweenAnimation>();
    public List<DOTweenAnimation> _closeAnimations = new List<DOTweenAnimation>();

    private const string OPEN_ANIMATION_NAME = "open";
    private const string CLOSE_ANIMATION_NAME = "close";
    public GameObject[] animationTargets;
    public string additionalID;

    void Awake()
    {
        // Each target's components are filtered three times, once per group.
        foreach (var target in animationTargets)
        {
            _openAnimations.AddRange(target.GetComponents<DOTweenAnimation>().Where(o => o.id == OPEN_ANIMATION_NAME));
            _additionalAnimations.AddRange(target.GetComponents<DOTweenAnimation>().Where(o => o.id == additionalID));
            _closeAnimations.AddRange(target.GetComponents<DOTweenAnimation>().Where(o => o.id == CLOSE_ANIMATION_NAME));
        }
    }

    public void PlayAdditionalAnimations()
    {
        for (int i = 0, length = _additionalAnimations.Count; i < length; ++i)
        {
            // Restart(true) includes any delay, so each tween replays from its beginning.
            _additionalAnimations[i].tween.Restart(true);
        }
    }

    public void SetOffAdditionalAnimations()
    {
        for (int i = 0, length = _additionalAnimations.Count; i < length; ++i)
        {
            // Pausing then completing jumps each additional tween to its end state instead of
            // leaving it mid-way.
            _additionalAnimations[i].tween.Pause().Complete();
        }
    }

    public void PlayOpenAnimations()
    {
        for (int i = 0, length = _openAnimations.Count; i < length; ++i)
        {
            _openAnimations[i].tween.Restart(true);
        }
    }

    public void PlayCloseAnimations()
    {
        for (int i = 0, length = _closeAnimations.Count; i < length; ++i)
        {
            _closeAnimations[i].tween.Restart(true);
        }
    }
}
