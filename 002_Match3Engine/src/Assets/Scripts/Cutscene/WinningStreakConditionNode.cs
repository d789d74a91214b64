/*
 * Condition that is true once the current winning streak is at least minValue; with minValue 2,
 * streaks of 2 or more pass.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Match3")]
    public class WinningStreakConditionNode : ConditionNode
    {
        public int minValue;

        public override void Update()
        {
            this._state = MonoSingleton<GameController>.Instance.GetWinningStreakValue() >= this.minValue;
        }
    }
}
