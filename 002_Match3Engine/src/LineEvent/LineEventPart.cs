/*
 * An event part holding a reward pack whose child packs are keyed by level, plus the match3 types
 * it applies to. It compares the owning LineEventItem's CurrentLevel with those levels: the
 * highest level caps availability, and a pack whose level equals CurrentLevel marks a key level,
 * whose products UseReward grants and tracks. OnInit must run before GetReward, IsOnKeyLevel or
 * UseReward, which read the cached item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LineEvent
{
[NodeGroup("Line")]
[Serializable]
	public class LineEventPart : EventPart
	{
		protected LineEventItem m_LineEventItem;

		[SerializeField]
		protected Products.NestedProductsPackWithLevel reward;

		[SerializeField]
		protected List<Match3EventData> match3Data = new List<Match3EventData>();

		public Products.NestedProductsPackWithLevel Reward
		{
			get
			{
				return reward;
			}
		}

		public int MaxLevel
		{
			get
			{
				// Max throws on an empty ChildPacks list, so at least one leveled pack is required
				// here and in IsAvailable and IsMaxLevel.
				int maxLevel = reward.ChildPacks.Max(x => x.Level);
				return maxLevel;
			}
		}

		public override bool IsAvailable
		{
			get
			{
				int maxLevel = reward.ChildPacks.Max(x => x.Level);
				return ((LineEventItem) EventItem).CurrentLevel < maxLevel;
			}
		}

		public bool IsMaxLevel()
		{
			int maxLevel = reward.ChildPacks.Max( x => x.Level );
			return ((LineEventItem) EventItem).CurrentLevel == maxLevel;
		}

		public bool IsActive
		{
			get
			{
				// Active when any configured Match3EventData entry has the type of the level now
				// loaded.
				return match3Data.FindIndex(x => x.type == Match3Engine.LevelLoadController.Match3Type) != -1;
			}
		}

		public override void OnInit()
		{
			m_LineEventItem = (LineEventItem) EventItem;
		}

		public List<Products.Product> GetReward()
		{
			// Find yields null when no pack has level CurrentLevel, so callers first check
			// IsOnKeyLevel or an equivalent Find.
			Products.ProductsPackWithLevel packWithLevel = reward.ChildPacks.Find(x => x.Level == m_LineEventItem.CurrentLevel);
			return packWithLevel.Products;
		}

		public bool IsOnKeyLevel( out int index )
		{
			index = reward.ChildPacks.FindIndex( x => x.Level == m_LineEventItem.CurrentLevel );
			// index is the position in ChildPacks, which the UI also uses to pick the matching
			// chest.
			return index != -1;
		}

		public void UseReward()
		{
			List<Products.Product> products = GetReward();
			for (int i = 0; i < products.Count; i++)
			{
				Products.Product product = products[i];
				product.Use();
				// The source category is match3_ followed by the lowercased source type id of the
				// current match3 type.
				string sourceCategory = $"match3_{(AnalyticsConstants.GetMatch3SourceTypeID(Match3Engine.LevelLoadController.Match3Type.ToString())).ToLower()}";
				string sourceId = AnalyticsConstants.GetMatch3LevelSourceTypeId(Match3Engine.LevelLoadController.Match3Type, Match3Engine.LevelLoadController.LevelKey);
				product.Track(sourceCategory, sourceId);
				product.TrackProductMovement("rewarded", product.ParentProductsPack.Key, product.ParentProductsPack.SourceId);
			}
		}
	}
}
