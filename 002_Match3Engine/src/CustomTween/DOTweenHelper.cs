/*
 * Looks up a named tween preset in a list stored on a ScriptableObject and plays it on the given
 * transform, with optional graphic, canvas group or sprite renderer targets.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CustomTween
{
    [CreateAssetMenu(menuName = "Scriptable Objects/DOTweenHelper")]
    public class DOTweenHelper : ScriptableObject
    {
        public List<DOTweenAnimationSet> sets = new List<DOTweenAnimationSet>();

        public Tween Play(Transform targetTransform, Vector3 startPoint, Vector3 endPoint, string id, Graphic targetGraphic = null, CanvasGroup targetCanvasGroup = null, SpriteRenderer targetRenderer = null, float duration = -1)
        {
            // List.Find returns default when no set has the id, and comparing against default then
            // returns null instead of a tween; duration is passed to DOPlay unchanged.
            var set = sets.Find(x => x.id == id);
            return set.Equals(default(DOTweenAnimationSet)) ? null : set.DOPlay(targetTransform, startPoint, endPoint, targetGraphic, targetCanvasGroup, targetRenderer, duration);
        }
    }
}
