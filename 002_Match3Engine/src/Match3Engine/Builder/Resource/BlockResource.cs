/*
 * An asset holding sprite and color arrays for blocks that are indexed by the same id. Each getter
 * returns the element at that id and throws for an id outside its array.
 */
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    [CreateAssetMenu(menuName = "Match3/Builder/BlockResource")]
    public class BlockResource : ScriptableObject
    {
        [SerializeField]
        private Sprite[] mainView;
        [SerializeField]
        private Sprite[] additionalView;

        [SerializeField]
        private Color[] itemColors;

        public Sprite GetMainView(int id)
        {
            return mainView[id];
        }

        public Sprite GetAdditionalView(int id)
        {
            return additionalView[id];
        }

        public Color GetItemColor(int id)
        {
            return itemColors[id];
        }
    }
}
