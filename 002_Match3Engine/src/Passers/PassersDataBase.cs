/*
 * Asset describing passers: a weighted list of PassersData to draw from, plus min/max ranges for
 * how many are on the scene and for a delay.
 */
using UnityEngine;

namespace Passers
{
    [CreateAssetMenu(menuName = "Passers/PasserDataBase")]
    public class PassersDataBase : ScriptableObject
    {
        public PassersDataWeightedCollection data = new PassersDataWeightedCollection();

        public MinMaxValue countOnScene;
        public MinMaxValue delay;

        [System.Serializable]
        public class PassersDataWeightedCollection : WeightedCollection<PassersData> {}

        public PassersData GetRandomPasserData()
        {
            // Picks an entry with probability in proportion to its weight.
            return data.GetRandomWeightedItem();
        }
    }

    [System.Serializable]
    public struct MinMaxValue
    {
        public float min;
        public float max;

        public MinMaxValue(float minValue, float maxValue)
        {
            min = minValue;
            max = maxValue;
        }

        /// <summary>
        /// Float Random.Range includes both ends: min 2 and max 5 give any value from 2 to 5.
        /// </summary>
        public float GetRandom()
        {
            return Random.Range(min, max);
        }
    }
}
