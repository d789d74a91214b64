/*
 * Plays an animation on a named character after turning it toward DirectionToLook, then finishes
 * when the character reports the end of the animation. When no such character exists, it falls
 * back to AnimationNode's handling of animation objects.
 */
using CharacterSystem;

namespace Assets.Scripts.Cutscene
{
    public class AnimWithDirectionNode : AnimationNode
    {
        public override void Start()
        {
            // base.Start already does AnimationNode's name fill-in, lookup and playback. The code
            // below then sets the direction again and replays the clip with a count of 0 and no
            // reverse.
            base.Start();

            if(ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
            }
            
            character = GameController.Instance.GetCharacterByName(CharacterName);

            if (character == null)
            {
                return;
            }

            BaseCharacter tempCharacter = character as BaseCharacter;
            tempCharacter.MovementController.SetDirection(DirectionToLook);

            character.AnimController.PlayAnimation(Animation, Time, 0, false);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            // With no character, AnimationNode.Update polls the animation objects found by
            // base.Start.
            if (character == null)
            {
                base.Update();
                return;
            }

            if (character.AnimController.isSetAnimationEnd)
            {
                Finish();
            }
        }
    }
}
