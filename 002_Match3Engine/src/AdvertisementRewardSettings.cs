/*
 * ScriptableObject asset, created from the Settings menu, holding a list of advertisement rewards;
 * each entry pairs a reward type and amount with a serialized weight exposed through
 * IWeightObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AdvertisementRewardSettings", menuName = "Settings/Advertisement reward settings")]
public class AdvertisementRewardSettings : ScriptableObject
{
    public List<AdvertisementReward> advertisementSettings = new List<AdvertisementReward>();
        
    [Serializable]
    public struct AdvertisementReward : IWeightObject
    {
        public RewardType rewardType;
        public int amount;
        
        [SerializeField] private float weight;
        /// <summary>
        /// The setter discards its value, so the weight can only be changed through the serialized
        /// field.
        /// </summary>
        public float Weight
        {
            get { return weight; }
            set { }
        }
    }
}
