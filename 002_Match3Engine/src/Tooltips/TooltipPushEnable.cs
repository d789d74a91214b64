/*
 * Tooltip node in the "Tooltips" group that holds a level comparison setup; it never reports
 * ready, and showing it does nothing.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Tooltips
{
    [NodeGroup("Tooltips")]
    public class TooltipPushEnable : TooltipData
    {
        public LevelCondition.ComparerType comparerType;
        public LevelCondition levelInfo;

        public override bool IsReady()
        {
            return false;
        }

        public override void Show()
        {
        }
    }
}
