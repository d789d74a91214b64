/*
 * A timed business asset whose GetBuilding creates a TimedRewardBusinessItem from the inherited
 * name, state and time array, plus its own serialized reward pack, store icon and info text key.
 */
using Assets.Scripts.Cutscene;
using Products;
using UnityEngine;

namespace Business
{
    [CreateAssetMenu(menuName = "Business/RewardTimedItem")]
    public class RewardTimedBusinessNode : TimedBusinessNode
    {
        [SerializeField]
        private NestedWeightedProductsPack reward;
        [SerializeField]
        private Sprite storeIcon;
        [SerializeField]
        private string infoTextKey;

        public override BusinessItem GetBuilding()
        {
            var building = new TimedRewardBusinessItem();
            building.Init(businessName, state, time, reward, storeIcon, infoTextKey);
            return building;
        }
    }
}
