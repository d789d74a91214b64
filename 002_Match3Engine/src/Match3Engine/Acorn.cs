/*
 * An acorn chip with several levels that loses one level per hit instead of vanishing at once.
 * DestroyChip lowers the level and either removes the chip or starts DestroyChipNowRoutine, which
 * plays a squash-and-stretch tween while CrushView swaps the sprite and spawns a pooled crush
 * effect. During a hit the Matching property keeps SessionAssistant's shared matching counter
 * raised. A tap plays a separate wobble tween.
 */
using System.Collections;
using DG.Tweening;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
	public class Acorn : Chip
	{
        [Header("Acorn")]
        public string tapAnimationName;
        public string crushAnimationName;
		public Transform abstractTransform;
		public Sprite[] sprites;

        /// <summary>
        /// Five z-rotation targets for the tap wobble, filled once in Awake by InitRotSteps.
        /// </summary>
        private Vector3[] tapRotSteps;
        private int level;
        private bool crushPlaying;
        private bool onTapReact;
		private bool _matching;
		private Sequence _tapSequense;
		private Sequence _crushSequense;
		/// <summary>
		/// Rest scale for the crush tween. Zero means it has not been captured yet, so the first
		/// CrushReaction reads it before any tween has changed the scale.
		/// </summary>
		private Vector3 myScale = Vector3.zero;
		[SerializeField] private float scaleDiff = 0.25f;
        [SerializeField] protected string alternativeCrushEffect;

		public SpriteRenderer mySr
		{
			get { return artRootComponent.BaseRenderer; }
		}
		
		/// <summary>
		/// Keeps SessionAssistant.Instance.matching counting chips mid-hit. The early return means
		/// the counter moves only on real transitions, so setting true twice adds one, not two.
		/// </summary>
		public bool Matching {
			get { return _matching; }
			set {
				if (value == _matching) return;

				_matching = value;
				matching = _matching;
				if (_matching)
				{
					SessionAssistant.Instance.matching++;
				}
				else
				{
					SessionAssistant.Instance.matching--;
				}
			}
		}
		
		private string CrushEffectName
		{
			get { return level >= 2 ? "CoconutCrushLeafs" : "CoconutCrush"; }
		}

		protected override void Awake()
		{
            base.Awake();
            FieldAssistant.main.CacheItem(this);
            InitRotSteps();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Gives back this chip's share of the global matching count if it is destroyed in the
            // middle of a hit.
            Matching = false;
            FieldAssistant.main.RemoveCachedItem(this);
            _tapSequense.Kill();
            _crushSequense.Kill();
        }

        /// <summary>
        /// Clamps to 1..sprites.Length and shows sprite level - 1. With three sprites, SetLevel(5)
        /// gives level 3 and index 2, and SetLevel(0) gives level 1 and index 0.
        /// </summary>
        public void SetLevel(int lvl)
        {
            level = Mathf.Clamp(lvl, 1, sprites.Length);
            ChipLevel = level;
            mySr.sprite = sprites[Mathf.Clamp(level - 1, 0, sprites.Length - 1)];
        }
        
        /// <summary>
        /// Odd steps use +extent; even steps use -extent and then shrink it by 2. This gives 8, -8,
        /// 6, -6, 4 degrees.
        /// </summary>
        private void InitRotSteps()
        {
            tapRotSteps = new Vector3[5];
            float extent = 8f;
            for (int i = 1; i <= tapRotSteps.Length; i++)
            {
                if (i % 2 != 0)
                {
                    tapRotSteps[i - 1] = new Vector3(0, 0, extent);
                }
                else
                {
                    tapRotSteps[i - 1] = new Vector3(0, 0, -extent);
                    extent -= 2f;
                }
            }
        }

        /// <summary>
        /// The wobble ends back at zero rotation after 0.69 s. onTapReact drops taps that arrive
        /// while it runs and is cleared in OnComplete.
        /// </summary>
        public void TapReaction()
        {
            if (onTapReact)
                return;
            onTapReact = true;
            
            _tapSequense = DOTween.Sequence();
            _tapSequense.Append(abstractTransform.DORotate(tapRotSteps[0], 0.1f));
            _tapSequense.Append(abstractTransform.DORotate(tapRotSteps[1], 0.2f));
            _tapSequense.Append(abstractTransform.DORotate(tapRotSteps[2], 0.12f));
            _tapSequense.Append(abstractTransform.DORotate(tapRotSteps[3], 0.12f));
            _tapSequense.Append(abstractTransform.DORotate(tapRotSteps[4], 0.1f));
            _tapSequense.Append(abstractTransform.DORotate(Vector3.zero, 0.05f));
            _tapSequense.Play().OnComplete(() =>
            {
                onTapReact = false;
            });
        }
        
        private void CrushReaction()
        {
            if (crushPlaying)
                return;
            CrushView();
            crushPlaying = true;
            // Scale is taken from x only. With a scale of 1 and scaleDiff 0.25 the chip goes to
            // 0.75, then 1.25, then back to 1 over 0.65 s.
            if (myScale.x == 0)
            {
                myScale = transform.localScale;
            }
            _crushSequense = DOTween.Sequence();
            _crushSequense.Append(transform.DOScale(myScale.x - scaleDiff, 0.25f));
            _crushSequense.Append(transform.DOScale(myScale.x + scaleDiff, 0.3f));
            _crushSequense.Append(transform.DOScale(myScale.x, 0.1f));
            // Clearing crushPlaying here is what the final-destroy branch of DestroyChipNowRoutine
            // waits for.
            _crushSequense.OnComplete(() =>
            {
                crushPlaying = false;
                _crushSequense.Kill();
            });
            _crushSequense.Play();
        }

        /// <summary>
        /// Shows the sprite for the level that was already lowered. An alternative effect has its
        /// child for that level picked by SetCrushEffectState.
        /// </summary>
        private void CrushView()
        {
            level = Mathf.Clamp(level, 0, sprites.Length);
            mySr.sprite = sprites[Mathf.Clamp(level - 1, 0, sprites.Length - 1)];
            var memento = new ObjectPool.AutoPushParticleEffect.Memento
            {
                position = transform.position,
                rotation = Quaternion.identity
            };
            if (!string.IsNullOrEmpty(alternativeCrushEffect))
            {
                var effect = SessionAssistant.Instance.Pool.Pop<ObjectPool.AutoPushParticleEffect>(alternativeCrushEffect, memento);
                SetCrushEffectState(effect.transform);
            }
            else
            {
                SessionAssistant.Instance.Pool.Pop(CrushEffectName, memento);
            }
        }

        public override void DestroyChip(bool destroyOption = false, bool notify = true)
        {
            if (LockDestroy)
            {
                destroing = false;
                return;
            }

            destroing = true;
			Matching = true;
            // Each call removes one level. Only when the level drops below 1 does the chip notify
            // listeners and possibly count as collected.
            if (--level < 1)
            {
                if (notify)
				    EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(parentSlot.slot));
                // A collectable chip goes straight to the collect logic, then is detached and
                // destroyed. This skips the crush sound and the routine.
                if (SessionAssistant.Instance.logic.IsItemToCollect(id))
                {
	                CollectItemData data = new CollectItemData
                    {
                        id = id,
                        item = transform,
                        bornPos = transform.position,
                        upScale = 1.0f
                    };
                    SessionAssistant.Instance.logic.Collect(data);
                    Matching = false;
                    ParentRemove();
                    Destroy(gameObject);
                    return;
                }
            }

            StartCoroutine(DestroyChipNowRoutine());   
        }

        private IEnumerator DestroyChipNowRoutine()
		{
			AudioAssistant.Shot("ChipCrush");
            Matching = false;
            if (level < 1)
            {
				if (!string.IsNullOrEmpty(alternativeCrushEffect))
				{
					var memento = new ObjectPool.AutoPushParticleEffect.Memento
					{
						position = transform.position,
						rotation = Quaternion.identity
					};
					var effect = SessionAssistant.Instance.Pool.Pop<ObjectPool.AutoPushParticleEffect>(alternativeCrushEffect, memento);
					SetCrushEffectState(effect.transform);
				}

                // Waits for a crush tween from an earlier hit, so the object is not destroyed
                // while that tween runs.
                yield return new WaitUntil(() => !crushPlaying);
				ParentRemove();
                Destroy(gameObject);
                yield break;
            }

            // A surviving chip plays the crush tween and republishes its lowered level through
            // ChipLevel.
            CrushReaction();
            destroing = false;
			ChipLevel = level; 
        }
        
        /// <summary>
        /// Activates only the child whose index equals the current level and deactivates the
        /// others, up to the smaller of childCount and sprites.Length. At level 0, child 0 stays
        /// on.
        /// </summary>
        protected void SetCrushEffectState(Transform effectRoot)
        {
          for (int index = 0; index < effectRoot.childCount && index < this.sprites.Length; ++index)
          {
            if (index != this.level)
              effectRoot.GetChild(index).gameObject.SetActive(false);
          }
          effectRoot.GetChild(this.level).gameObject.SetActive(true);
        }
	}
}
