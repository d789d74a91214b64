/*
 * Condition that compares the player's level for one match-3 type and key with the maximum level
 * the game settings define for that same type and key. Equal needs the level to equal the maximum,
 * Greater needs it at or above, and Less needs it below. With a maximum of 50, level 50 passes
 * Equal and Greater. Any other CompareType keeps the previous state.
 */
using System;
using CompareType = LevelCondition.ComparerType;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Match3")]
    public class Match3MaxLevelConditionNode : ConditionNode
    {
        public Match3Engine.Match3Type match3Type;
        public string match3Key = string.Empty;
        public CompareType CompareType;

        public override void Update()
        {
            int maxMatch3Level = ResourceManager.GetGameSettings().GetMaxMatch3Level(match3Type, match3Key);
            if (this.CompareType == CompareType.Equal)
                this._state = maxMatch3Level == MonoSingleton<GameController>.Instance.GetMatch3Level(match3Key, match3Type);
            else if (this.CompareType == CompareType.Greater)
                this._state = maxMatch3Level <= MonoSingleton<GameController>.Instance.GetMatch3Level(match3Key, match3Type);
            else if (this.CompareType == CompareType.Less)
                this._state = maxMatch3Level > MonoSingleton<GameController>.Instance.GetMatch3Level(match3Key, match3Type);
        }
    }
}
