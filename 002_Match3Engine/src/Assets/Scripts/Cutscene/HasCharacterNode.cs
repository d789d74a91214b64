/*
 * Condition that is true when GameController finds a character named CharacterName and IsExist is
 * true, or finds none and IsExist is false.
 */
using System;
using CharacterSystem;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup("Character")]
  public class HasCharacterNode : ConditionNode
  {
    public string CharacterName;
    public bool IsExist = true;

    public override void Update()
    {
      BaseCharacter characterByName = MonoSingleton<GameController>.Instance.GetCharacterByName(this.CharacterName);
      bool exists = characterByName != null;
      this._state = exists == this.IsExist;
    }
  }
}
