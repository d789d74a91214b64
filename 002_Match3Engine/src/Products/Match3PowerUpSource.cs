/*
 * Product source that turns random chips on the board into power-ups of the configured radius, one
 * per unit of count. Its balance is always 0.
 */
using Match3Engine;
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Sources/Match3PowerUpSource")]
	public class Match3PowerUpSource : ProductSource
	{
		[SerializeField]
		protected int m_Radius;
		[SerializeField]
		protected AssetBundleGameObject m_Prefab;
		
		public int Radius
	    {
	        get
	        {
	            return m_Radius;
	        }
	    }
		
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
		/// Each iteration replaces one random chip through FieldAssistant.main and plays an effect
		/// at that chip's slot. A count of 0 or less does nothing. Only parentSlot is tested, so
		/// the replace call has to return a chip.
		/// </summary>
		public override void DoAction(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Chip chip = FieldAssistant.main.ReplaceRandomChipToPowerup(m_Radius, true);
				if ((bool)chip.parentSlot)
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
