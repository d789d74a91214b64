/*
 * Rebalances chip spawn weights after repeated losses on a level. The constructor keeps the
 * level's base weights and builds a separate editable copy. It also turns the current level
 * balance's complexity into a losing-streak threshold, so LevelLoadController.currLevelBalance
 * must be set before construction. GetWeightLevel does nothing until the stored losing streak
 * reaches that threshold. It then rescales each copy from its base weight, raises one chip if
 * every chip was lowered, and rebuilds ChipSet from the copies.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Match3Engine;
using Match3Level;
using UnityEngine;

namespace LogSystem.Utilities
{
    public class AnalyticsLevelComplexity
    {
        private List<Fruit> _lightWeightLevel;
        private List<Fruit> _weightLevel;
        private int _countAttempts;

        public AnalyticsLevelComplexity(Fruit[] weightLevel)
        {
            _weightLevel = weightLevel.ToList();
            _countAttempts = GetCountAttempts(LevelLoadController.currLevelBalance.complexity);
            _lightWeightLevel = new List<Fruit>();
            Init(weightLevel);
        }

        public void GetWeightLevel()
        {
            if (MonoSingleton<StorageController>.Instance.Progress.LosingStreak >= _countAttempts)
            {
                int requiredChips = 0;
                // ChipSet loses every entry, extra chips included, because each copied chip is
                // re-added below. A chip skipped by the loop keeps its copied weight.
                ChipSet.Clear();
                
                if (_lightWeightLevel != null)
                {
                    foreach (var item in _lightWeightLevel)
                    {
                        var baseProbability = _weightLevel[_lightWeightLevel.IndexOf(item)].probability;
                        if (baseProbability <= 0) continue;
                        var coefficient = GetСoefficient(item.num);
                        // Collection items get 1.5 or 2 and are not counted here, so only lowered
                        // chips add to requiredChips.
                        if (coefficient < 1.5)
                            requiredChips++;
                        
                        // Weights are scaled from the base weights, so repeated calls give the
                        // same result; for example 100 becomes 50 every time.
                        item.probability = (int) (baseProbability * coefficient);
                    }

                    // This holds only when no chip was skipped and every chip was lowered. One
                    // chip then gets 1.5 times its base weight, so 40 becomes 60.
                    if (_lightWeightLevel.Count == requiredChips)
                    {
                        var id = UnityEngine.Random.Range(0, _lightWeightLevel.Count - 1);
                        _lightWeightLevel[id].probability = (int)(_weightLevel[id].probability * 1.5);
                    }
                    
                    foreach (var item in _lightWeightLevel)
                        ChipSet.AddChip(item.num, item.probability);
                }
            }
        }
        
        /// <summary>
        /// The division is integer division. Attempts of 1 to 3 give 0 or 1, so collection items
        /// get 1.5 and other chips 0.75. From 4 attempts up they get 2 and 0.5.
        /// </summary>
        private float GetСoefficient(int idChip)
        {
            if (MonoSingleton<SessionAssistant>.Instance.logic.CollectionItem(idChip))
                return _countAttempts / 2 <= 1.5 ? 1.5f : 2f;

            return _countAttempts / 2 <= 1.5 ? 0.75f : 0.5f;
        }

        /// <summary>
        /// Complexity 1 to 50 needs a streak of 1, 51 to 65 needs 2, and so on up to 8 above 95.
        /// Zero falls through to 10000, and negative values give 1.
        /// </summary>
        private int GetCountAttempts(int complexity)
        {
            if (complexity <= 50 && complexity != 0) return 1;
            if (complexity > 50 && complexity < 66) return 2;
            if (complexity > 65 && complexity < 76) return 3;
            if (complexity > 75 && complexity < 81) return 4;
            if (complexity > 80 && complexity < 86) return 5;
            if (complexity > 85 && complexity < 91) return 6;
            if (complexity > 90 && complexity < 96) return 7;
            if (complexity > 95) return 8;
            return 10000;
        }

        /// <summary>
        /// These are new Fruit objects, so scaling changes only the copies and never the base
        /// weights that _weightLevel shares with the caller's array.
        /// </summary>
        private void Init(Fruit[] weightLevel)
        {
            foreach (var fruit in weightLevel)
                _lightWeightLevel.Add(new Fruit { num = fruit.num, probability = fruit.probability});
        }
    }
}
