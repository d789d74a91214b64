/*
 * A board block that stops gravity in its slot and is worn down one level per crush. On each hit
 * it can also send a collectable with id 13 to the goal logic. When its level reaches zero it
 * restores gravity and destroys itself.
 */
using UnityEngine;

namespace Match3Engine
{
    public class Bottle : Block
    {
        public string collectPrefabName;

        private void Awake()
        {
            // Registers with FieldAssistant for the object's lifetime; OnDestroy removes it again.
            FieldAssistant.main.CacheItem(this);
        }

        private void OnDestroy()
        {
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public override void Initialize()
        {
            // Chips above cannot fall through this slot while the bottle stands.
            slot.gravity = false;
            sr = GetComponent<SpriteRenderer>();
            eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
        }

        public override void TryCrush()
        {
            // Allows at most one hit per session event count, so several crushes from one event
            // remove one level. Because Initialize stores the count at creation, a crush in that
            // same event is ignored too.
            if (eventCountBorn == MonoSingleton<SessionAssistant>.Instance.EventCount)
                return;

            eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;

            MonoSingleton<SessionAssistant>.Instance.Pool.Pop("BlockCrush_Box",
                new ObjectPool.AutoPushParticleEffect.Memento {position = transform.position, rotation = Quaternion.identity});
            AudioAssistant.Shot("BlockCrush");
            GetComponent<Animation>().Play("BottleBung");
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(13))
            {
                var data = new CollectItemData
                {
                    id = 13,
                    prefabName = collectPrefabName,
                    bornPos = transform.position,
                    punchDir = new Vector3(3, 4, 0),
                    upScale = 2.0f
                };

                MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
            }

            level--;
            // Keeps the field's block grid equal to the remaining level.
            FieldAssistant.main.field.blocks[slot.x, slot.y] = level;
            if (level == 0)
            {
                slot.gravity = true;
                Destroy(gameObject);
            }
        }
    }
}
