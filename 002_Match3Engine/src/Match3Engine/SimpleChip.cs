/*
 * General match-3 chip. Awake registers it with FieldAssistant and swaps in TrainingSprite in
 * Training mode; OnDestroy unregisters it. DestroyChip runs once per chip: a locked chip cancels,
 * a collectible chip goes to the session logic and is destroyed at once, and any other chip is
 * destroyed after a short delay. Afterwards listeners get OnChipDestroy with the chip's slot,
 * unless notify was false.
 */
using System.Collections;
using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// General chip object for match-3 mechanic
	/// </summary>
	public class SimpleChip : Chip
	{
		[Header("SimpleChip")] public Sprite TrainingSprite;
		private bool _matching;
		private bool _doMatch;

		#region constants

		const float DESTROY_CHIP_FAST_TIME = 0.05f;
		const float DESTROY_CHIP_PRE_TIME = 0.15f;
		const float DESTROY_CHIP_POST_TIME = 0.3f;

		#endregion

		public SpriteRenderer mySr
		{
			get { return artRootComponent.BaseRenderer; }
		}


		protected virtual bool IsItemToCollect
		{
			get { return MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(id); }
		}

		public bool Matching
		{
			get { return this._matching; }
			set
			{
				if (value == _matching) return;
				_matching = value;
				matching = _matching;
				// Keeps SessionAssistant.matching in step; setting the same value again changes
				// nothing.
				if (_matching) MonoSingleton<SessionAssistant>.Instance.matching++;
				else MonoSingleton<SessionAssistant>.Instance.matching--;
			}
		}

		#region Lifecycle

		protected override void Awake()
		{
			base.Awake();
			FieldAssistant.main.CacheItem(this);
			if ((LevelLoadController.Match3Type == Match3Type.Training) && (TrainingSprite != null))
			{
				mySr.sprite = TrainingSprite;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Releases this chip's share of the matching count if it is destroyed mid-match.
			Matching = false;
			FieldAssistant.main.RemoveCachedItem(this);
		}

		#endregion

		#region Public methods

		private bool _doNotify = true;

		public override void DestroyChip(bool doMatching = false, bool notify = true)
		{
			if (destroing) return;
			destroing = true;
			if (!doMatching) parentSlot.slot.ShowSelection(true);
			_doMatch = doMatching;
			_doNotify = notify;
			StartCoroutine(DestroyChipRoutine());
		}

		#endregion

		#region Coroutine functions

		private IEnumerator DestroyChipRoutine()
		{
			if (LockDestroy)
			{
				// Clearing the flag lets a later DestroyChip call try again.
				destroing = false;
				yield break;
			}
			Matching = true;
			// The slot is read up front, and the notification at the end reports this slot.
			var targetSlot = parentSlot.slot;
			if (IsItemToCollect)
			{
				var item = new CollectItemData()
				{
					id = id,
					item = transform,
					bornPos = transform.position,
					upScale = 1
				};
				// Only a matched chip whose collect call succeeds skips the fallback. Every other
				// case calls the one-argument Collect and resets lastMatchNum to 0.
				if (MonoSingleton<SessionAssistant>.Instance.logic.Collect(item, _doMatch) && _doMatch)
				{
					DestroyCollectedChip();
				}
				else
				{
					MonoSingleton<SessionAssistant>.Instance.logic.Collect(item);
					MonoSingleton<SessionAssistant>.Instance.lastMatchNum = 0;
					DestroyCollectedChip();
				}
			}
			else
			{
				yield return DestroyChipNowRoutine();
			}
			if (_doNotify)
				Match3Engine.Core.EventSystem.EventManager.Notify<Match3Engine.Core.EventSystem.IJellyEventHandler>(n => { n.OnChipDestroy(targetSlot); });
		}

		IEnumerator DestroyChipNowRoutine()
		{
			// A matched chip that is not collapsing into a powerup gets the destroy clip and a
			// match effect. Its slot is freed after 0.15 s and the object is gone 0.3 s later,
			// 0.45 s in total. Otherwise the slot is freed and the object destroyed after 0.05 s.
			if (!collapseToPowerup && _doMatch)
			{
				var anim = GetComponent<Animation>();
				animations.PlayDestroyAnimation(anim);
				MonoSingleton<SessionAssistant>.Instance.Pool.Pop(Constants.MatchEffect,
					new ObjectPool.AutoPushParticleEffect.Memento()
					{
						position = transform.position,
						rotation = Quaternion.identity
					});
				yield return new WaitForSeconds(DESTROY_CHIP_PRE_TIME);
				FinishMatchingForSlot();
				StartCoroutine(DestroyChipWithDelay(DESTROY_CHIP_POST_TIME));
			}
			else
			{
				yield return new WaitForSeconds(DESTROY_CHIP_FAST_TIME);
				FinishMatchingForSlot();
				Destroy(gameObject);
			}
		}

		IEnumerator DestroyChipWithDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			AudioAssistant.Shot("ChipCrush");
			Destroy(gameObject);
		}

		private void DestroyCollectedChip()
		{
			AudioAssistant.Shot("ChipCrush");
			collapseToPowerup = false;
			FinishMatchingForSlot();
			Destroy(gameObject);
		}

		private void FinishMatchingForSlot()
		{
			Matching = false;
			ParentRemove();
		}

		#endregion
	}
}
