/*
 * A bush block that gives a berry to the level goal on every hit, not only on its last, and is
 * destroyed once its power runs out. Each attack made while the session is playing spawns a crush
 * effect, plays a sound and briefly shrinks and regrows the bush. Destroying it clears the cell in
 * the field's block grid, detaches the ability and notifies block-destroy listeners.
 */
using Match3Engine.Abilities;
using Match3Engine.Core.EventSystem;
using Match3Engine.ObjectPool;
using UnityEngine;
using DG.Tweening;

namespace Match3Engine
{
    public class BerriesBushAbility : BlockAbility
    {
        /// <summary>
        /// Scale captured by Initialize; the crush pulse shrinks from this value and returns to it.
        /// </summary>
        Vector3 myStartScale;
        Sequence crushReaction;

        void Awake()
        {
            FieldAssistant.main.CacheItem(this);
        }

        protected override void OnDestroy()
        {
            // The pulse tween is killed before the base cleanup runs.
            crushReaction.Kill();
            base.OnDestroy();
        }

        public override void Initialize(int power)
        {
            myStartScale = transform.localScale;
            _processing = false;
            _powerLevel = power;
            FieldAssistant.main.CacheItem(this);
        }

        /// <summary>
        /// Left empty, so layer requests from the field have no effect on this block.
        /// </summary>
        public override void SetLayer(int layer)
        { }

        void CrushReaction()
        {
            crushReaction = DOTween.Sequence();
            // The pulse shrinks to 75% of the start scale over 0.2 s and returns over 0.3 s, 0.5 s
            // in total.
            crushReaction.Append(transform.DOScale(myStartScale * 0.75f, 0.2f));
            crushReaction.Append(transform.DOScale(myStartScale, 0.3f));
        }

        public override void Attack()
        {
            if (MonoSingleton<SessionAssistant>.Instance.IsPlaying)
            {
                // _processing stays set for the length of one hit, so a nested call during it is
                // ignored; it is cleared again at the end.
                if (!_processing)
                {
                    _processing = !_processing;
                    if (!string.IsNullOrEmpty(alternativeCrushEffect))
                    {
                        MonoSingleton<SessionAssistant>.Instance.Pool.Pop(string.Format(alternativeCrushEffect), new AutoPushParticleEffect.Memento()
                        {
                            position = transform.position,
                            rotation = Quaternion.identity
                        });
                    }
                    else
                    {
                        MonoSingleton<SessionAssistant>.Instance.Pool.Pop("Bush_Ledibug_effect", new AutoPushParticleEffect.Memento()
                        {
                            position = transform.position,
                            rotation = Quaternion.identity
                        });
                    }
                    AudioAssistant.Shot("BlockCrush");
                    CrushReaction();
                    // Item 13 is sent on every hit for as long as the goal still needs it.
                    if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(13))
                    {
                        CollectItemData berryData = new CollectItemData()
                        {
                            id = 13,
                            prefabName = "FlyBerryFromBush",
                            item = transform,
                            bornPos = transform.position,
                            upScale = 2f,
                            simple = simpleCollect
                        };
                        MonoSingleton<SessionAssistant>.Instance.logic.Collect(berryData);
                    }
                    // Example: power 3 gives at most three berries and destroys the bush on the
                    // third hit.
                    if (--_powerLevel <= 0)
                        DoDestroyProcess();
                    _processing = !_processing;
                }
            }
        }


        private void DoDestroyProcess()
        {
            Slot parentSlot = GetRoot() as Slot;
            FieldAssistant.main.field.blocks[X, Y] = 0;
            GetRoot().RemoveAbility<BerriesBushAbility>(this);
            Destroy(gameObject);
            EventManager.Notify<IBlockDestroyEventHandler>(n => n.OnBlockDestroy(parentSlot));
        }
    }
}
