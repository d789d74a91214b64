/*
 * A Unity asset, created from the editor's asset menu, that stores a title key, a content key and
 * a sprite, and returns all three through one call.
 */
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    [CreateAssetMenu(menuName = "Scriptable Objects/ContentLockedData")]
    public class ContentLockedData : ScriptableObject
    {
        [SerializeField] private string titleKey;
        [SerializeField] private string contentKey;
        [SerializeField] private Sprite contentImage;

        /// <summary>
        /// Assigns the three serialized fields to the out parameters; any left unset in the
        /// inspector come back empty or null.
        /// </summary>
        public void SetContentData(out string titleKeyLoc, out string contentKeyLoc, out Sprite contentView)
        {
            titleKeyLoc = titleKey;
            contentKeyLoc = contentKey;
            contentView = contentImage;
        }
    }
}
