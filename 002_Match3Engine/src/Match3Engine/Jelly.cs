/*
 * Grass layer under a slot that loses a level when it is exploded directly or when a handler call
 * reports the chip in its slot destroyed. At level 1 a crush fades the grass out, reports collect
 * item 18 if needed, clears its entry in the field's jelly grid and destroys it. Higher levels
 * only step the sprite down. It registers in the field cache and as an event handler, and leaves
 * both on destroy.
 */
using System.Collections;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    public class Jelly : Immovable, IJellyEventHandler
    {
        public Slot slot;

        public Sprite[] sprites;

        public int level = 1;

        private SpriteRenderer sr;

        void Awake()
        {
            sr = GetComponent<SpriteRenderer>();
            FieldAssistant.main.CacheItem(this);
        }

        private void OnDestroy()
        {
            EventManager.RemoveHandler(this);
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public override void Initialize()
        {
            // The sprite index is level-1; a level beyond the array keeps the current sprite.
            if (level - 1 < sprites.Length)
            {
                sr.sprite = sprites[level - 1];
            }
            // Initialize runs again when the level editor changes the grass's level.
            EventManager.RemoveHandler(this);
            // Removing first keeps a single registration even after repeated Initialize calls.
            EventManager.AddHandler(this);
        }

        public override Chip GetChip()
        {
            return slot.GetChip();
        }

        public bool ProcessExplodeIn()
        {
            StartCoroutine(JellyCrush());
            return true;
        }

        IEnumerator JellyCrush()
        {
            // Stops a second crush once the level has already reached 0 while the fade plays.
            if (level <= 0)
                yield break;
            GameObject o = ContentAssistant.main.GetItem(level == 1 ? "JellyCrush" : "JellyCrush1");
            o.transform.position = transform.position;
            AudioAssistant.Shot("GrassCrush");
            if (level == 1) {
                // The level goes to 0 before the wait, so further crushes during the fade exit
                // early.
                level--;
                Animation anim = GetComponent<Animation>();
                anim.Play("GrassFadeOut");
                WaitWhile wait = new WaitWhile(delegate () {
                    return anim.isPlaying;
                    });
                yield return wait;
                if (SessionAssistant.Instance.logic.IsItemToCollect(18)) {
                    var data = new CollectItemData {
                        id = 18, 
                        item = this.transform,
                        simple = true
                    };
                        
                    SessionAssistant.Instance.logic.Collect(data);
                }
                FieldAssistant.main.field.jellies[slot.x, slot.y] = 0;
                Destroy(gameObject);
            } 
            else {
                level--;
                // From level 3 this shows sprites[1].
                sr.sprite = sprites[level - 1];
            }
        }

        public void OnChipDestroy(Slot targetSlot)
        {
            if (targetSlot == slot) 
            {
                StartCoroutine(JellyCrush());
            }
        }
    }
}
