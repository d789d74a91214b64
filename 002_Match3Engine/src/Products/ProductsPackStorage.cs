/*
 * Serialized list of product packs kept in a ScriptableObject asset and searched by Key or by
 * predicate; each lookup returns the first match in list order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Storage")]
	public class ProductsPackStorage : ScriptableObject
	{
		[SerializeField]
		protected List<BaseProductsPack> m_Packs = new List<BaseProductsPack>();

		public BaseProductsPack GetPack(string key)
		{
			BaseProductsPack pack = m_Packs.Find(delegate (BaseProductsPack x) { return x.Key == key; });
			return pack;
		}

		public T GetPack<T>(string key) where T : BaseProductsPack
		{
			BaseProductsPack pack = m_Packs.Find(delegate (BaseProductsPack x) { return x.Key == key; });
			// The generic overloads return null both when nothing matches and when the match is
			// not a T.
			if (pack)
			{
				return pack as T;
			}
			return null;
		}

		public BaseProductsPack GetPack(System.Predicate<BaseProductsPack> predicate)
		{
			// A null predicate returns null instead of reaching List.Find, which throws on null.
			if (predicate == null)
			{
				return null;
			}
			BaseProductsPack pack = m_Packs.Find(predicate);
			return pack;
		}

		public T GetPack<T>(System.Predicate<BaseProductsPack> predicate) where T : BaseProductsPack
		{
			if (predicate == null)
			{
				return null;
			}
			BaseProductsPack pack = m_Packs.Find(predicate);
			if (pack)
			{
				return pack as T;
			}
			return null;
		}
	}
}
