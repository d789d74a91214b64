/*
 * Sets a named character's skin as an instant step. The skin is applied inside Finish and
 * ForceFinish rather than in Start, so Start only needs to call Finish. A missing character is
 * skipped without any message.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Change skin on character.
    /// </summary>
    [Serializable]
    [NodeGroup("Character")]
    public class CharacterChangeSkinNode : ActionNode
    {
        #region Variables

        public string CharacterName;
        public string SkinName;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
            Finish();
        }

        /// <inheritdoc />
        public override void ForceFinish()
        {
            // The skin changes before the base ForceFinish runs, the same order that Finish uses.
            ChangeSkin();
            base.ForceFinish();
        }

        /// <inheritdoc />
        public override void Finish()
        {
            ChangeSkin();
            base.Finish();
        }

        public void ChangeSkin()
        {
            CharacterSystem.BaseCharacter character = GameController.Instance.GetCharacterByName(CharacterName);
            if (character == null)
            {
                return;
            }
            character.SetSkin(SkinName);
        }

        #endregion
    }
}
