/*
 * A product source for infinite standard lives: DoAction passes the count to the game controller,
 * and the balance is the infinite-lives time left as that controller reports it.
 */
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Sources/InfinityLivesSource")]
    public class InfinityLivesSource : ProductSource
    {
        [SerializeField]
        protected AssetBundleGameObject m_Prefab;

        public override UIBaseProduct GetUI()
        {
            // The UI is the UIBaseProduct component on the bundled prefab, or null when the prefab
            // lacks one.
            var uiElem = m_Prefab.GetSource().GetComponent<UIBaseProduct>();
            if (uiElem == null)
            {
                return null;
            }
            else
            {
                return uiElem;
            }
        }

        public override void DoAction(int count)
        {
            MonoSingleton<GameController>.Instance.UseInfinityLives<StandardLives>(count);
        }

        public override int GetProductBalance()
        {
            return MonoSingleton<GameController>.Instance.GetInfinityLivesTimeLeft<StandardLives>();
        }
    }
}
