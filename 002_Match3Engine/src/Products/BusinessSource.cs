/*
 * Product source for a business. Acting on it grants nothing, and its balance is always 1.
 */
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Sources/BusinessSource")]
	public class BusinessSource : ProductSource
	{
		[SerializeField]
		protected string m_BusinessName;
		[SerializeField]
		protected AssetBundleGameObject m_Prefab;
		
		public string BusinessName
		{
			get
			{
				return m_BusinessName;
			}
		}
		
		/// <summary>
		/// Prefers the asset-bundle prefab and falls back to a prefab of the same name under
		/// RewardPrefabs. The bool casts use Unity's object test, so destroyed objects also count
		/// as missing.
		/// </summary>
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
		
		public override void DoAction(int count){}
		
		public override int GetProductBalance()
		{
			return 1;
		}
	}
}
