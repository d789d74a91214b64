/*
 * A base asset for a products pack that stores a key, source id, source type id and category
 * behind virtual properties with assembly-internal setters. The listing, use and tracking hooks
 * are empty virtuals here. GetBaseProducts returns null and the rest do nothing until a subclass
 * overrides them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Products
{
	public class BaseProductsPack : ScriptableObject
	{
		[SerializeField] protected string m_Key;
		[SerializeField] protected string m_SourceId;
		[SerializeField] protected string m_Category;
		[SerializeField] protected int m_SourceTypeId;

		public virtual string Key => m_Key;

		public virtual string Category
		{
			get { return m_Category; }
			internal set { m_Category = value; }
		}

		public virtual string SourceId
		{
			get { return m_SourceId; }
			internal set { m_SourceId = value; }
		}

		public virtual int SourceTypeId
		{
			get { return m_SourceTypeId; }
			internal set { m_SourceTypeId = value; }
		}

		public virtual List<BaseProduct> GetBaseProducts() { return null; }

		public virtual void Use() { }

		public virtual void Track() { }

		public virtual void Track(int productActionId) { }
		
		public virtual void Track(int productActionId, string adsPlacement) { }
	}
}
