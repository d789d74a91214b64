/*
 * A singleton that, on Init, copies the rated and followed flags from stored progress and loads
 * its tooltip database from an asset bundle. Callers then show a random tooltip, show the first
 * one whose readiness check passes (with or without a quest name), or fetch one by its type.
 */
using UnityEngine;
using System.Linq;
using Assets.Scripts.Core;

namespace Tooltips
{
    public class TooltipsController : MonoSingleton<TooltipsController> 
    {
        public TooltipDatabase tooltipsDatabase;

        public bool EverRatedUs { get { return everRatedUs; } }
        /// <summary>
        /// Copied once in Init and never updated by this class.
        /// </summary>
        private bool everRatedUs; 

        public bool EverFollowUs { get { return everFollowUs; } }
        private bool everFollowUs; 

        #region - init -

        protected override void Init()
        {
            base.Init();

            everRatedUs = MonoSingleton<StorageController>.Instance.Progress.EverRatedUs;
            everFollowUs = MonoSingleton<StorageController>.Instance.Progress.EverFollowUs;
            
            tooltipsDatabase = MonoSingleton<AssetBundlesLoader>.Instance.GetTooltipsAsset(null, "Tooltips");
        }
        #endregion

        #region - logic -

        public void ShowRandomTooltip()
        {
            // Integer Random.Range excludes its upper bound, so with Count 3 the index is 0, 1 or
            // 2.
            var tooltip = tooltipsDatabase.tooltips[Random.Range(0, tooltipsDatabase.tooltips.Count)];
            tooltip.Show();
        }


        public void ShowTooltip(string questName)
        {
            // List order decides priority: only the first ready tooltip is shown, and if none is
            // ready nothing happens.
            foreach (var tooltip in tooltipsDatabase.tooltips)
            {
                if (tooltip.IsReady(questName) == false) 
                    continue;

                tooltip.Show();
                break;
            }
        }

          public void ShowTooltip()
        {
            foreach (var tooltip in tooltipsDatabase.tooltips)
            {
                if (tooltip.IsReady() == false) 
                    continue;

                tooltip.Show();
                break;
            }
        }

        public T GetTooltip<T>() where T : TooltipData
        {
            // Matches the exact runtime type, so a subclass of T is not found; returns null when
            // nothing matches.
            return (tooltipsDatabase.tooltips.Find(x => x.GetType() == typeof(T))) as T;
        }
        
        #endregion
    }
}
