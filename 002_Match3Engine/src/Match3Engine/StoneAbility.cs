/*
 * A block variant that a neighbouring match can only hurt when one level is left, while explosions
 * damage it at any level. Its final hit reports collect id 28 if the level asks for it and then
 * removes the stone at once. Otherwise it plays a "GrassFadeOut" animation first and removes the
 * stone when the clip ends. Removal clears the grid cell, detaches the ability and notifies
 * block-destroy handlers with the root slot.
 */
namespace Match3Engine
{
    using Abilities;
    using Core.EventSystem;
    using global::Core.InputModule.Handlers;
    using ObjectPool;
    using UnityEngine;

    public class StoneAbility : BlockAbility
    {
        public override void TapReaction()
        {
            base.TapReaction();
        }

        public override bool OnClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnMatchNear(int nearId)
        {
            // Stones above level 1 ignore neighbouring matches. Only explosions can wear them down
            // to the last level.
            if (_powerLevel > 1)
                return false;

            Attack();
            return true;
        }

        public override bool OnExplode()
        {
            Attack();
            return true;
        }

        public override void Attack()
        {
            if (MonoSingleton<SessionAssistant>.Instance.IsPlaying && !_processing)
            {
                _processing = !_processing;
                var effect = MonoSingleton<SessionAssistant>.Instance.Pool.Pop<AutoPushParticleEffect>(
                    string.Format("BlockCrush_{0}", blockType),
                    new AutoPushParticleEffect.Memento {position = transform.position, rotation = Quaternion.identity});
                SetCrushEffectState(effect.transform);
                AudioAssistant.Shot("BlockCrush");

                // On the breaking hit, _processing is not reset, so further hits are ignored
                // during the fade-out until the object is destroyed.
                if (--_powerLevel <= 0)
                {
                    if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(28))
                    {
                        var collectData = new CollectItemData
                        {
                            id = 28,
                            item = transform,
                            bornPos = transform.position,
                            simple = true
                        };
                        MonoSingleton<SessionAssistant>.Instance.logic.Collect(collectData);

                        DoDestroyProcess();
                    }
                    else
                    {
                        var animation = GetComponent<Animation>();
                        animation.Play("GrassFadeOut");

                        // Removal is delayed by the clip length, so the cell and ability stay in
                        // place until the fade finishes.
                        InvokeHelper.Invoke(DoDestroyProcess, animation.GetClip("GrassFadeOut").length);
                    }
                }
                else
                {
                    SetSkin(_powerLevel - 1);
                    // Reset only on a non-final hit, so the next hit is accepted.
                    _processing = !_processing;
                }
            }
        }

        private void DoDestroyProcess()
        {
            // Captured before the ability is removed. It is null if the root is not a Slot.
            var root = GetRoot() as Slot;

            var field = FieldAssistant.main.field;
            field.blocks[X, Y] = 0;

            GetRoot().RemoveAbility<StoneAbility>(this);
            Destroy(gameObject);

            // Unity destroys the object at the end of the frame, so listeners are notified while
            // the stone still exists.
            EventManager.Notify<IBlockDestroyEventHandler>(n => n.OnBlockDestroy(root));
        }
    }
}
