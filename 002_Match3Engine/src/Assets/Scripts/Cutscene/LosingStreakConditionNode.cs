/*
 * Condition that is true once the current losing streak reaches minValue; with minValue 3, a
 * streak of 3 or more passes.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Match3")]
    public class LosingStreakConditionNode : ConditionNode
    {
        public int minValue;

        public override void Update()
        {
            this._state = MonoSingleton<GameController>.Instance.GetLosingStreakValue() >= this.minValue;
        }
    }
}
