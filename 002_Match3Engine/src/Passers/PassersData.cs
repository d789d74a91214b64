/*
 * Describes one kind of passer: its character, its waypoint zone, a weight for choosing this entry
 * among others, and weighted lists of idle actions and spawn positions. CanGetRandomAction reports
 * whether the action list has any entries and is checked before GetRandomAction; spawn picks have
 * no such check.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

namespace Passers
{
    [CreateAssetMenu(menuName = "Passers/PasserData")]
    public class PassersData : ScriptableObject, IWeightObject
    {
        [Serializable]
        public struct IdleActionData : IWeightObject
        {
            public string name;
            public float weight;

            public float Weight
            {
                get => weight;
            }
        }

        [Serializable]
        public struct SpawnData : IWeightObject
        {
            public string name;
            public float weight;

            public float Weight
            {
                get => weight;
            }
        }

        [Serializable]
        public class LogicWeightedCollection : WeightedCollection<IdleActionData>
        {
        }

        [Serializable]
        public class SpawnWeightedCollection : WeightedCollection<SpawnData>
        {
        }

        public PathfinderManager.WaypointsZone zone;
        public string characterName;
        /// <summary>
        /// Defaults to 1 and is exposed through Weight when this entry is chosen from a weighted
        /// set.
        /// </summary>
        public float weight = 1.0f;

        public LogicWeightedCollection logicCollection = new LogicWeightedCollection();
        
        public SpawnWeightedCollection spawnCollection = new SpawnWeightedCollection();

        public float Weight => weight;

        public bool CanGetRandomAction()
        {
            return logicCollection.Collection.Count != 0;
        }

        public IdleActionData GetRandomAction()
        {
            return logicCollection.GetRandomWeightedItem();
        }

        public SpawnData GetRandomSpawnPosition()
        {
            return spawnCollection.GetRandomWeightedItem();
        }
    }
}
