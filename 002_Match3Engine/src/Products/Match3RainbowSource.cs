/*
 * Product source that turns random chips into rainbow chips, one per unit of count. Its UI lookup
 * tries the bundle prefab, then RewardPrefabs, and its balance is always 0.
 */
using Match3Engine;
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Sources/Match3RainbowSource")]
    public class Match3RainbowSource : ProductSource
    {
        [SerializeField]
        protected AssetBundleGameObject m_Prefab;
		
		public override UIBaseProduct GetUI()
		{
			GameObject source = m_Prefab.GetSource();
			if ((bool)source)
			{
				return source.GetComponent<UIBaseProduct>();
			}
			GameObject resource = ResourceManager.GetResource<GameObject>("RewardPrefabs", m_Prefab.name);
			if ((bool)resource)
			{
				return resource.GetComponent<UIBaseProduct>();
			}
			return null;
		}
		
        /// <summary>
        /// A null chip, or one without a slot, skips only the effect. The loop still runs count
        /// times even when ReplaceRandomChipToRainbow returns null.
        /// </summary>
        public override void DoAction(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Chip chip = FieldAssistant.main.ReplaceRandomChipToRainbow();
                if (chip != null && chip.parentSlot)
                {
                    MonoSingleton<SessionAssistant>.Instance.CreateEffect(chip.parentSlot.transform.position);
                }
            }
        }
		public override int GetProductBalance()
		{
			return 0;
		}
    }
}
