/*
 * Product source for a booster. Granting adds count boosters of the configured type through
 * GameController, and the balance is that type's current booster count.
 */
using Match3Engine;
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Sources/BoosterSource")]
    public class BoosterSource : ProductSource
    {
        [SerializeField]
        protected AssetBundleGameObject m_Prefab;
        [SerializeField]
        protected BoosterType m_BoosterType;

        public BoosterType BoosterType
        {
            get
            {
                return m_BoosterType;
            }
        }

        public override void DoAction(int count)
        {
            MonoSingleton<GameController>.Instance.AddBooster(m_BoosterType, count);
        }

        /// <summary>
        /// Takes the UIBaseProduct from the asset-bundle prefab; when the component is missing, the
        /// null check passes on the null. No RewardPrefabs fallback is tried here.
        /// </summary>
        public override UIBaseProduct GetUI()
        {
            UIBaseProduct result = m_Prefab.GetSource().GetComponent<UIBaseProduct>();

            if (result == null)
            {
                return null;
            }

            return result;
        }

        public override int GetProductBalance()
        {
            return MonoSingleton<GameController>.Instance.GetBoosterCount(m_BoosterType);
        }
    }
}
