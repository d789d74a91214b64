/*
 * A wooden box block shows a stack of level sprites and a set of fruit sprites. It takes one hit
 * per session event, and when its level reaches zero it plays particles and raises OnSpawnChips.
 * Its level equals the number of level sprites shown, and SetFilledSprite enables exactly the
 * first level of them. Initialize locks the slot, turns gravity off and fills the box; RefillBox
 * later counts the level back up with a short delay per step. TapReaction builds a DOTween
 * sequence that squashes the box sprites, shakes the fruit and, below level 3, punches their scale
 * before restoring the sprites.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
    public class ChipBox : Block
    {
        public ParticleSystem processParticles;
        public Transform [] chipSlots;
        public SpriteRenderer[] levelSprites;
        public Sprite[] trainingSprites;
        public Action<ChipBox> OnSpawnChips;
        
        /// <summary>
        /// Holds the running tap sequence so that OnDestroy can kill it.
        /// </summary>
        private Sequence _tapReaction;
        
        //Y0; scaleY;Y2; Rotation; Multiplier
        private float[,] reactionValues = {{-0.47f, 0.5f, 0.33f, 30f, 2f}, {-0.42f, 0.8f, 0.28f, 20f, 2f},
                                            {-0.38f, 0.95f, 0.26f, 20f, 2f}};
        
        private void Awake()
        {
            processParticles.Stop();
            FieldAssistant.main.CacheItem(this);
        }

        private void OnDestroy()
        {
            _tapReaction.Kill();
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public override void TapReaction()
        {
            // onTapEnabled works as a busy flag: a tap during a running reaction, or on an empty
            // box, is ignored until OnComplete clears the flag.
            if(onTapEnabled || level <= 0)
                return;
            
            // The row is chosen by distance from level 3: level 3 uses row 0, level 2 uses row 1
            // and level 1 uses row 2.
            var index = Mathf.Clamp(Mathf.Abs(3 - level), 0, reactionValues.Length);
            
            onTapEnabled = true;
            _tapReaction = DOTween.Sequence();
            
            // Tweens seq1 to seq3 move the three level sprites to the row's squashed values, and
            // seq4 to seq6 return them to -0.363, scale 1 and 0.248; each tween is built only for
            // a sprite that is active in the hierarchy.
            Tween seq1 = levelSprites[0].gameObject.activeInHierarchy ? levelSprites[0].transform.DOLocalMoveY(reactionValues[index,0], 0.2f) : null;
            Tween seq2 = levelSprites[1].gameObject.activeInHierarchy ? levelSprites[1].transform.DOScaleY(reactionValues[index, 1], 0.2f) : null;
            Tween seq3 = levelSprites[2].gameObject.activeInHierarchy ? levelSprites[2].transform.DOLocalMoveY(reactionValues[index, 2], 0.2f) : null;
            Tween seq4 = levelSprites[0].gameObject.activeInHierarchy ? levelSprites[0].transform.DOLocalMoveY(-0.363f, 0.2f) : null;
            Tween seq5 = levelSprites[1].gameObject.activeInHierarchy ? levelSprites[1].transform.DOScaleY(1f, 0.2f) : null;
            Tween seq6 = levelSprites[2].gameObject.activeInHierarchy ? levelSprites[2].transform.DOLocalMoveY(0.248f, 0.2f) : null;
            
            _tapReaction.Append(seq1);
            _tapReaction.Join(seq2);
            _tapReaction.Join(seq3);
                
            // The first fruit's shake is appended and the others are joined to it, so all fruit
            // shake together for 0.2 s after the squash; randomness is ten times the row
            // multiplier, which gives 20 for every row.
            var sh1 = chipSlots[0].DOShakeRotation(0.2f, reactionValues[index, 3], 2, 10f * reactionValues[index, 4]);
            _tapReaction.Append(sh1);
            for (int i = 1; i < chipSlots.Length; i++)
            {
                _tapReaction.Join(chipSlots[i].DOShakeRotation(0.2f, reactionValues[index, 3], 2, 10f * reactionValues[index, 4]));    
            }
            
            // A box at level 3 skips the punch; at lower levels each fruit pulses by 35% of its x
            // and y scale.
            if (level < 3)
            {
                var upScale = chipSlots[0].DOPunchScale(new Vector3(chipSlots[0].localScale.x * 0.35f, chipSlots[0].localScale.y * 0.35f, chipSlots[0].localScale.z), 0.2f, 1, 0);
                _tapReaction.Append(upScale);
                for (int i = 1; i < chipSlots.Length; i++)
                {
                    _tapReaction.Join(chipSlots[i].DOPunchScale(new Vector3(chipSlots[i].localScale.x * 0.35f, chipSlots[i].localScale.y * 0.35f, chipSlots[i].localScale.z), 0.2f, 1, 0));    
                }
            }
            
            _tapReaction.Append(seq4);
            _tapReaction.Join(seq5);
            _tapReaction.Join(seq6);

            // Clearing the flag and killing the sequence on completion let the next tap build a
            // fresh sequence.
            _tapReaction.OnComplete(() =>
            {
                onTapEnabled = false;
                _tapReaction.Kill();
            });
            
            _tapReaction.Play();
        }
        

        public override void Initialize()
        {
            slot.locked = true;
            slot.gravity = false;
            level = levelSprites.Length;
            eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
            
            SetTargetsSprites();

            transform.localScale = Vector3.one;
        }

        public override void TryCrush()
        {
            // The box takes a hit only when the session's event count has moved past the value it
            // last recorded, so several hits in one event count once, and no hit counts after the
            // logic is finished.
            if (eventCountBorn < MonoSingleton<SessionAssistant>.Instance.EventCount &&
                !MonoSingleton<SessionAssistant>.Instance.logic.IsFinished)
            {
                eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
                
                if (level <= 0)
                    return;
                
                ContentAssistant.main.GetItem("box_wood", transform.position);
				
                AudioAssistant.Shot("RopeCrush");
                
                // Only the hit that takes the level from 1 to 0 plays the particles and raises
                // OnSpawnChips.
                if(--level <= 0)
                {
                    processParticles.Play();
                    OnSpawnChips.Invoke(this);
                }

                SetFilledSprite();
            }
        }

        public virtual void RefillBox()
        {
            StartCoroutine(Refill());
        }

        public System.Collections.IEnumerator Refill()
        {
            processParticles.Stop();
            // The loop bound is inclusive, so the last step shows every sprite; from level 0 with
            // three sprites the level steps through 0, 1, 2 and 3 over about 0.2 s.
            for (int i = level; i <= levelSprites.Length; i++)
            {
                level = i;
                SetFilledSprite();
                yield return new WaitForSeconds(0.05f);
            }

            level = levelSprites.Length;
            SetVisibleFuitsOnBox(true);
        }

        private void SetFilledSprite()
        {
            for (int i = 0; i < levelSprites.Length; i++)
            {
                // Sprite i is shown when i is below level, so level 2 with three sprites shows
                // indices 0 and 1.
                if (level - 1 < i)
                {
                    levelSprites[i].enabled = false;
                }
                else
                {
                    levelSprites[i].enabled = true;
                }
            }
        }

        public void SetVisibleFuitsOnBox(bool visible)
        {
            for (int i = 0; i < chipSlots.Length; i++)
            {
                chipSlots[i].gameObject.SetActive(visible);
            }
        }

        private void SetTargetsSprites()
        {
            var trainsLength = trainingSprites.Length - 1; 
            var isTutorialLevel = LevelLoadController.Match3Type.Equals(Match3Type.Training);
            
            for (int i = 0; i < chipSlots.Length; i++)
            {
                var s = chipSlots[i].GetComponent<SpriteRenderer>();
                // Training levels clamp id into the range of training sprites, while other levels
                // index sprites by id directly.
                s.sprite = isTutorialLevel ? trainingSprites[Mathf.Clamp(id, 0, trainsLength)] : sprites[id];
                // Each fruit's sorting order drops by one on every call.
                s.sortingOrder -= 1;
            }
        }
    }
}
