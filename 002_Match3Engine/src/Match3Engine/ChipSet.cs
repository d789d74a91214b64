/*
 * Holds, as shared static tables, the weights used to pick random chip ids. Every add, replace or
 * remove recomputes cumulative borders in Update. GetRandomChipId returns the first entry whose
 * border is at or above a Random.value draw. Ordinary chips are weighted against their total.
 * Extra chips count as percentages and are tried first, with a fresh draw on the ordinary table
 * when none is hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    public static class ChipSet
    {
        /// <summary>
        /// Set when an extra chip is added, and cleared on Clear or when the last extra chip is
        /// removed.
        /// </summary>
        private static bool hasExtraChips = false;

        private class Probability
        {
            public int num;
            public int probability;
            /// <summary>
            /// For ordinary chips this is a cumulative share ending near 1. For extra chips it is a
            /// running sum of percentages that can pass 1.
            /// </summary>
            public float border;
        }

        private static List<Probability> chipsProbability = new List<Probability>();
        private static List<Probability> extraChipsProbability = new List<Probability>();

        /// <summary>
        /// An existing num has its weight replaced, so an id never appears twice in the table.
        /// </summary>
        public static void AddChip(int num, int probability)
        {
            var chip = chipsProbability.Find(x => x.num == num);

            if(chip == null)
                chipsProbability.Add(new Probability(){ num = num, probability = probability });
            else
                chip.probability = probability;

            Update();
        }

        public static void AddExtraChip(int num, int probability)
        {
            var chip = extraChipsProbability.Find(x => x.num == num);

            if (chip == null)
                extraChipsProbability.Add(new Probability() { num = num, probability = probability });
            else
                chip.probability = probability;

            hasExtraChips = true;
            Update();
        }

        public static void RemoveChip(int num)
        {
            // The ordinary table is searched first, so an id present in both tables loses only its
            // ordinary entry.
            var chip = chipsProbability.Find(x => x.num == num);

            if (chip != null)
                chipsProbability.Remove(chip);
            else
            {
                chip = extraChipsProbability.Find(x => x.num == num);

                if (chip != null)
                {
                    extraChipsProbability.Remove(chip);
                    hasExtraChips = extraChipsProbability.Count > 0;
                }
            }

            Update();
        }

        public static bool HasChip(int num)
        {
            return chipsProbability.Exists(x => x.num == num) || (hasExtraChips && extraChipsProbability.Exists(x => x.num == num));
        }

        /// <summary>
        /// Borders are not recomputed here. With both tables empty, GetRandomChipId returns 0 until
        /// chips are added again.
        /// </summary>
        public static void Clear()
        {
            chipsProbability.Clear();
            extraChipsProbability.Clear();
            hasExtraChips = false;
        }

        public static int GetRandomChipId()
        {
            float random = UnityEngine.Random.value;

            // An extra chip at 20 has border 0.2, so draws up to 0.2 return it. Otherwise a new
            // value is drawn for the ordinary table.
            if(hasExtraChips)
            {
                for (int i = 0; i < extraChipsProbability.Count; i++)
                    if (extraChipsProbability[i].border >= random)
                        return extraChipsProbability[i].num;

                random = UnityEngine.Random.value;
            }

            for (int i =  0; i < chipsProbability.Count; i++)
                if (chipsProbability[i].border >= random)
                    return chipsProbability[i].num;

            // Returned when no border reaches the draw, as with an empty table.
            return 0;
        }

        /// <summary>
        /// Same draw as the ordinary part of GetRandomChipId, never considering extra chips.
        /// </summary>
        public static int GetRandomSimpleChipId()
        {
            float random = UnityEngine.Random.value;

            for (int i = 0; i < chipsProbability.Count; i++)
                if (chipsProbability[i].border >= random)
                    return chipsProbability[i].num;

            return 0;
        }

        #region Internal

        private static void Update()
        {
            float sumProb = 0;

            foreach(Probability c in chipsProbability)
            {
                // A weight of zero or below is stored back as 100, a full default weight. Weights
                // 100 and 300 give borders 0.25 and 1.0.
                if (c.probability <= 0)
                    c.probability = 100;

                sumProb += c.probability;
            }

            float border = 0;
            
            foreach (Probability c in chipsProbability)
            {
                border += (c.probability / sumProb);
                c.border = border;
            }

            if (hasExtraChips)
            {
                border = 0;

                if (extraChipsProbability.Count > 1)
                    extraChipsProbability.Sort((a, b) => (a.probability - b.probability));
                
                foreach(Probability c in extraChipsProbability)
                {
                    border += c.probability / 100f;
                    c.border = border;
                }
            }
        }

        #endregion
    }
}
