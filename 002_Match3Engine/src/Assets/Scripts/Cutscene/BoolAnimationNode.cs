/*
 * Sets a boolean animator parameter on a named character as an instant cutscene step, or on every
 * active animation object with that name when no character matches. Start applies the value and
 * finishes in the same call. ForceFinish applies it again only when IsPlayAnimation is false, so a
 * skipped node still switches the parameter off. Both paths first turn the target toward
 * DirectionToLook.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Play character animation.
    /// </summary>
    [System.Serializable]
    [NodeGroup("Character")]
    public class BoolAnimationNode : AnimationNode
    {
        #region Variables

        /// <summary>
        /// Is need play animation.
        /// </summary>
        public bool IsPlayAnimation;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
            PlayBoolAnimation();
            Finish();
        }

        /// <inheritdoc />
        public override void ForceFinish()
        {
            base.ForceFinish();
            if (!IsPlayAnimation)
            {
                PlayBoolAnimation();
            }
        }

        private void PlayBoolAnimation()
        {
            // An empty CharacterName is resolved through the stage's action owner, which may write
            // a name into the field by ref; every lookup below uses that name.
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
            }
            character = GameController.Instance.GetCharacterByName(CharacterName);
            if (character != null)
            {
                character.MovementController.SetDirection(DirectionToLook);
                character.AnimController.PlayBoolAnimation(Animation, IsPlayAnimation);
            }
            else
            {
                // No character matched, so the name is matched against animation objects instead.
                // Inactive or disabled ones are skipped, and each controller is checked before use
                // because either one may be absent.
                animationObjects = new List<AnimationObject>();
                animationObjects = GameController.Instance.GetAnimationObjectByName(CharacterName);
                if (animationObjects.Count > 0)
                {
                    foreach (var animationObject in animationObjects)
                    {
                        if(!animationObject.isActiveAndEnabled)
                            continue;
                        if (animationObject.MovementController)
                            animationObject.MovementController.SetDirection(DirectionToLook);
                        if (animationObject.AnimController)
                            animationObject.AnimController.PlayBoolAnimation(Animation, IsPlayAnimation);
                    } 
                }      
            }
        }

        #endregion
    }
}
