/*
 * Product source for a soft currency. Granting adds count units of the configured currency through
 * GameController, and the balance is GameController's amount of that currency.
 */
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Sources/CurrencySource")]
	public class CurrencySource : ProductSource
	{
		[SerializeField]
		protected AssetBundleGameObject m_Prefab;
		[SerializeField]
		protected SoftCurrencyType m_CurrencyType;
		
		public SoftCurrencyType CurrencyType
		{
			get
			{
				return m_CurrencyType;
			}
		}
		
		public override void DoAction(int count)
		{
			MonoSingleton<GameController>.Instance.AddCurrency(count, m_CurrencyType);
		}
		
		/// <summary>
		/// Returns null when the bundle prefab has no UIBaseProduct; there is no RewardPrefabs
		/// fallback here.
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
			return MonoSingleton<GameController>.Instance.GetCurrency(m_CurrencyType);
		}
	}
}
