/*
 * A timed business node in the Timed group that builds a TimedActionBusiness; its store icon comes
 * from an optional asset-bundle sprite, and subclasses reuse that icon in their own GetBuilding.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Business
{
    [NodeGroup(NodeGroupAttribute.BusinessGroupConstants.TIMED)]
    public class TimedActionBusinessNode : TimedBusinessNode
    {
        public AssetBundleSprite overrideSpriteAsset;

        public override BusinessItem GetBuilding()
        {
            var building = new TimedActionBusiness();
            building.Init(businessName, time, state, currencyType, storeIcon);
            return building;
        }

        public Sprite storeIcon
        {
            get
            {
                // An empty source path means there is no override, so the icon is null.
                if (!string.IsNullOrEmpty(overrideSpriteAsset.m_Source))
                    return overrideSpriteAsset.GetSource();

                return null;
            }
        }
    }
}
