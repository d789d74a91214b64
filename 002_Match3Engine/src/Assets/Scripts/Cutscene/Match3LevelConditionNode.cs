/*
 * Condition that compares the player's match-3 level with LevelCount. Equal needs the two to
 * match, Greater needs the level at or above LevelCount, and Less needs it below. With LevelCount
 * 10 and level 10, Equal and Greater pass and Less fails. Any other CompareType value keeps the
 * previous state.
 */
using System;
using CompareType = LevelCondition.ComparerType;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup("Match3")]
  public class Match3LevelConditionNode : ConditionNode
  {
    public int LevelCount;
    public CompareType CompareType;

    public override void Update()
    {
      if (this.CompareType == CompareType.Equal)
        this._state = this.LevelCount == MonoSingleton<GameController>.Instance.GetMatch3Level();
      else if (this.CompareType == CompareType.Greater)
        this._state = this.LevelCount <= MonoSingleton<GameController>.Instance.GetMatch3Level();
      else if (this.CompareType == CompareType.Less)
        this._state = this.LevelCount > MonoSingleton<GameController>.Instance.GetMatch3Level();
    }
  }
}
