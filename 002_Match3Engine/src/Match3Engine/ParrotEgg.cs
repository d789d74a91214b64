/*
 * Egg chip with several stages that ignores neighbouring matches and loses one stage per
 * destruction request. Initialize clamps the stage and routes every change through OnStageChanged
 * to TrackItemLevel. TrackItemLevel updates the sprite, switches to final-stage visuals at stage
 * 1, and at stage 0 notifies jelly handlers, collects the parrot body when that goal is active,
 * and removes the chip. A crush effect shows the child that matches the stage being lost.
 */
using System;
using Match3Engine.Core.EventSystem;
using Match3Engine.Core.Ability;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine
{
    public class ParrotEgg : Chip, IDestroyHandler
    {
        [Header("ParrotEgg")]
        [SerializeField] int level;
        [SerializeField] Sprite[] levelSprites;
        [SerializeField] Sprite additionalLevelSprite;
        [SerializeField] SpriteRenderer mySr;
        [SerializeField] SpriteRenderer additionalSr;
        [SerializeField] Vector3 lastStagePosition;
        [SerializeField] ParrotBody body;
        

        Action<int> OnStageChanged;
        
        bool notify;

        public void Initialize(int lvl)
        {
            // Stage is kept within 1..levelSprites.Length. The immediate OnStageChanged call makes
            // the sprite match it.
            level = Mathf.Clamp(lvl, 1, levelSprites.Length);
            ChipLevel = level;
            
            OnStageChanged += TrackItemLevel;
            OnStageChanged(level);
        }

        protected override bool DoMatchNear(int nearId)
        {
            return false;
        }

        protected override bool DoExplode(IAbility exploder)
        {
            // A swap rocket that hits the egg is stopped with a fade before the egg takes the
            // explosion.
            if (exploder is SwapRocket rocket) {
                rocket.ForceStopWithFade();
            }

            return DoExplode();
        }

        public void DestroyChipFunction(bool destroyOption = false, bool notify = true)
        {
            // A locked egg clears the destroying flag and keeps its stage.
            if (LockDestroy)
            {
                destroing = false;
                return;
            }

            // Stored for TrackItemLevel, which decides whether to notify jelly handlers at stage
            // 0.
            this.notify = notify;
            AudioAssistant.Shot("BlockCrush");
            var fx = MonoSingleton<SessionAssistant>.Instance.Pool
                    .Pop<AutoPushParticleEffect>("ParrotEggCrushEffect", new AutoPushParticleEffect.Memento
                {
                    position = transform.position,
                    rotation = Quaternion.identity
                });

            // Must run before the decrement, since it selects the effect child by the current
            // level.
            SetCrushEffectState(fx.transform);
            OnStageChanged(--level);
        }

        void TrackItemLevel(int lvl)
        {
            if (lvl == 1)
            {
                mySr.transform.localPosition = lastStagePosition;
                additionalSr.sprite = additionalLevelSprite;
                body.PlayIdleAnim();
            }
            
            // With 3 sprites and stage 3, hits give stage 2 with sprite 1, then stage 1 with
            // sprite 0 plus final-stage visuals, then 0, which removes the egg. Resetting
            // destroing lets the egg be hit again.
            if (lvl > 0)
            {
                mySr.sprite = levelSprites[Mathf.Clamp(level-1, 0, levelSprites.Length-1)];
                destroing = false;
            }
            else if (lvl < 1)
            {
                if (notify) EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(parentSlot.slot));
                if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(id))
                {
                    body.PlayCollectAnim();
                    
                    var data = new CollectItemData {
                        id = this.id, 
                        item = body.transform, 
                        bornPos = this.transform.position, 
                        advanced = true,
                        endScale = 1.4f,
                        speed = 0.2f
                    };
                    MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
                }
                
                matching = false;
                ParentRemove();
                Destroy(gameObject);
            }
        }

        void SetCrushEffectState(Transform effectRoot)
        {
            for (int i = 0; i < effectRoot.childCount && i < levelSprites.Length; i++)
            {
                if (i != level - 1)
                    effectRoot.GetChild(i).gameObject.SetActive(false);
            }
            
            effectRoot.GetChild(level - 1).gameObject.SetActive(true);
        }
    }
}
