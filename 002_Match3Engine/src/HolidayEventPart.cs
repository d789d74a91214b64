/*
 * Event part tying a holiday event to one Match-3 level, identified by the type and key in
 * match3Data, with reward packs keyed by event level. Progress is read from the HolidayEventItem
 * bound in OnInit, so OnInit must run before IsAvailable, GetReward, IsOnKeyLevel, IsMaxLevel or
 * UseReward. UseReward grants the pack for the item's current level and records each product with
 * analytics tags built from the loaded level.
 */
using Products;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Part for holiday events.
/// </summary>
public class HolidayEventPart : EventPart
{
    [SerializeField]
    protected NestedProductsPackWithLevel reward;

    public NestedProductsPackWithLevel Reward { get { return this.reward; } }
    public AdditionalMatch3Data match3Data;
    
    public virtual bool IsActive
    {
        // Active only while both the level loader's current Match-3 type and its key equal this
        // part's match3Data.
        get { return this.match3Data.type.Equals(Match3Engine.LevelLoadController.Match3Type) && this.match3Data.key.Equals(Match3Engine.LevelLoadController.LevelKey); }
    }

    protected HolidayEventItem m_holidayItem;
    /// <summary>
    /// Example: with maxLevelToComplete 5, the part stays available up to and including
    /// CurrentLevel 5.
    /// </summary>
    public override bool IsAvailable { get { return m_holidayItem.CurrentLevel <= m_holidayItem.maxLevelToComplete; } }

    public HolidayEventItem GetHolidayEventItem()
    {
        return this.EventItem as HolidayEventItem;
    }

    public override void OnInit()
    {
        m_holidayItem = GetHolidayEventItem();
        GameSettings gameSettings = ResourceManager.GetGameSettings();
        int maxLevel = gameSettings.GetMaxMatch3Level(match3Data.type, match3Data.key);
        // The part's level is registered as the maximum for its type and key only when no positive
        // maximum is known yet, so an existing value is kept.
        if (maxLevel < 1)
        {   
            gameSettings.AddMaxMatch3Level(match3Data.type, match3Data.key, match3Data.level);
        }
    }

    public virtual List<Product> GetReward()
    {
        // Assumes a pack exists for the current level; with none, Find returns null and reading
        // Products throws.
        ProductsPackWithLevel productsPack = reward.ChildPacks.Find(x => x.Level == m_holidayItem.CurrentLevel);
        return productsPack.Products;
    }

    public virtual bool IsRewardedLevel(int level)
    {
        ProductsPackWithLevel productsPack = reward.ChildPacks.Find(x => x.Level == level);
        return productsPack != null;
    }
    
    public virtual bool IsOnKeyLevel(out int index)
    {
        // index is the position in ChildPacks, not the level itself, and is -1 when no pack has
        // the current level.
        index = reward.ChildPacks.FindIndex(x => x.Level == m_holidayItem.CurrentLevel);

        return index != -1;
    }

    public virtual bool IsMaxLevel()
    {
        return m_holidayItem.CurrentLevel >= m_holidayItem.maxLevelToComplete;
    }

    public virtual void UseReward()
    {
        List<Product> rewardProducts = GetReward();
        for (int i = 0; i < rewardProducts.Count; i++)
        {
            Product product = rewardProducts[i];
            product.Use();

            // The place is "match3_" followed by the lower-cased source type id of the loaded
            // level.
            string place = string.Format("match3_{0}",
                AnalyticsConstants.GetMatch3SourceTypeID(Match3Engine.LevelLoadController.Match3Type.ToString()).ToLower());

            string screenSource = AnalyticsConstants.GetMatch3LevelSourceTypeId(Match3Engine.LevelLoadController.Match3Type,
                Match3Engine.LevelLoadController.LevelKey);
            product.Track(place, screenSource);
        }
    }
}
