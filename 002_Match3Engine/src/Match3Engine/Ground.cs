/*
 * Acts as a breakable ground tile built on a Chip. On Awake it locks its chip against swapping,
 * matching and replacing, and registers itself with FieldAssistant. Each destroy request either
 * removes one lock layer or, when no locks remain, plays an effect, may report a collection, and
 * removes the object. Its borders are recomputed from neighbouring slots after SessionAssistant's
 * change counter moves. The matching property keeps SessionAssistant's matching counter in step
 * with this tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Match3Engine.Constants;
using Match3Engine.Memento;
using Match3Engine.ObjectPool;

namespace Match3Engine {
	public class Ground : Collectible {
		public Sprite[] locksSprites;
		public Sprite[] jewelsSprites;
		public Sprite[] sprites;
		public int LockPower;
		public int Jewels;
		private BorderedTile tile;
		private SpriteRenderer sr;
		private SpriteRenderer midSr;
		private SpriteRenderer topSr;
		private Chip chip;
		private bool _matching;
		private bool _blockUpdate;
		private int _prevChangesId;
		private bool _updateBorders;
		/// <summary>
		/// Earliest time the next throttled border refresh may be scheduled.
		/// </summary>
		private float _nextUpdateTime;

		public bool matching {
			get {
				return _matching;
			}
			// Repeated values are ignored, so the shared counter moves once per real transition;
			// setting true, true, then false leaves a net change of zero.
			set {
				if (value == _matching) {
					return;
				}
				_matching = value;
				chip.matching = _matching;
				if (_matching) {
					SessionAssistant.Instance.matching++;
				}
				else {
					SessionAssistant.Instance.matching--;
				}
			}
		}

		private void Awake() {
			_blockUpdate = false;
			chip = GetComponent<Chip>();
			chip.friable = true;
			chip.LockSwap = true;
			chip.LockMatch = true;
			chip.LockReplace = true;
			// cId is copied once here and used later for collection checks.
			cId = chip.id;
			FieldAssistant.main.CacheItem(this);
			sr = GetComponent<SpriteRenderer>();
			tile = GetComponent<BorderedTile>();
		}

		private void OnDestroy() {
			// Undoes this tile's increment of the shared matching counter if it is destroyed while
			// matching.
			matching = false;
			FieldAssistant.main.RemoveCachedItem(this);
		}

		private void Update() {
			// Once final destruction has begun, _blockUpdate stops new changes from queuing a
			// border refresh.
			if (_prevChangesId != SessionAssistant.Instance.changes && !_blockUpdate) {
				_prevChangesId = SessionAssistant.Instance.changes;
				_updateBorders = true;
			}
			// Runs at most one refresh per 0.2 seconds, and each refresh fires 0.1 seconds after
			// it is scheduled.
			if (_updateBorders && Time.time > _nextUpdateTime) {
				_updateBorders = false;
				_nextUpdateTime = Time.time + 0.2f;
				InvokeHelper.Invoke(DetectBorders, 0.1f);
			}
		}

		public void Initialize() {
			// Leaves the current sprite in place when the id has no entry.
			if (chip.id < sprites.Length) {
				sr.sprite = sprites[chip.id];
			}
			SetLockPower(LockPower);
			DetectBorders();
		}

		public override Chip GetChip() {
			return chip;
		}

		public void SetLockPower(int power) {
			// Negative input clamps to zero. Lock sprites are indexed by power minus one, so a
			// power of 2 uses locksSprites[1]. The lock sprite sorts one step above the jewel
			// sprite.
			LockPower = Mathf.Max(0, power);
			if (LockPower > 0) {
				if (topSr == null) {
					topSr = Utils.CreateChildSprite(transform, "TopSr", sr.sortingOrder + 4);
				}
				topSr.sprite = locksSprites[LockPower - 1];
			}
			else if (topSr) {
				Destroy(topSr);
			}
		}

		public void SetJewels(int count) {
			Jewels = Mathf.Max(0, count);
			if (Jewels > 0) {
				if (midSr == null) {
					midSr = Utils.CreateChildSprite(transform, "MidSr", sr.sortingOrder + 3);
				}
				midSr.sprite = jewelsSprites[Jewels - 1];
			}
			else if (midSr) {
				Destroy(midSr);
			}
		}

		/// <summary>
		/// Both parameters are ignored; every call starts the routine.
		/// </summary>
		public override void DestroyChipFunction(bool destroyOption = false, bool notify = true) {
			StartCoroutine(DestroyChipRoutine());
		}

		private IEnumerator DestroyChipRoutine() {
			_blockUpdate = LockPower <= 0;
			// The effect key uses the lock count before any decrement, for example "Mud_effect_2".
			SessionAssistant.Instance.Pool.Pop($"Mud_effect_{LockPower}", new AutoPushParticleEffect.Memento {
				position = transform.position,
				rotation = Quaternion.identity
			});
			if (LockPower <= 0) {
				matching = true;
				var jewelCollect = false;
				// Only an item that is a collection goal is reported. The routine then waits 0.1
				// seconds per jewel, so three jewels wait 0.3 seconds, and the object is removed
				// without the crush sound. With zero jewels, it falls through to
				// DestroyChipNowRoutine.
				if (SessionAssistant.Instance.logic.IsItemToCollect(cId)) {
					var collectData = new CollectItemData {
						id = cId,
						item = transform,
						bornPos = transform.position,
						simple = true,
					};
					SessionAssistant.Instance.logic.Collect(collectData);
					for (var i = 0; i < Jewels; i++) {
						jewelCollect = true;
						yield return new WaitForSeconds(0.1f);
					}
				}
				if (jewelCollect) {
					matching = false;
					chip.ParentRemove();
					Destroy(gameObject);
					yield break;
				}
				yield return StartCoroutine(DestroyChipNowRoutine());
			}
			else {
				// Removes one lock layer and clears destroing so the chip can be hit again.
				if (LockPower > 0) {
					SetLockPower(LockPower - 1);
				}
				chip.destroing = false;
				// After the last lock is gone, the chip becomes destroyable; a MudStoneHard chip
				// is also destroyed at once.
				if (LockPower == 0) {
					chip.LockDestroy = false;
					if (chip.id == (int)ChipType.MudStoneHard) {
						yield return StartCoroutine(DestroyChipNowRoutine());
					}
				}
			}
		}

		private IEnumerator DestroyChipNowRoutine() {
			AudioAssistant.Shot("ChipCrush");
			SetJewels(0);
			matching = false;
			chip.ParentRemove();
			Destroy(gameObject);
			yield return null;
		}

		private void DetectBorders() {
			// Does nothing until the chip sits in a slot.
			if (!chip || !chip.parentSlot) {
				return;
			}
			var slot = chip.parentSlot.slot;
			foreach (var pair in Utils.DirMap) {
				var dir = pair.Value;
				var tmpSlot = FieldAssistant.main.GetSlot(slot.x + dir[0], slot.y + dir[1]);
				// A neighbour counts as true when its slot or chip is missing, or when its chip is
				// not a Holder and has no Soil shell.
				if (tmpSlot != null && tmpSlot.GetChip() != null) {
					tile.Env[pair.Key] = tmpSlot.GetChip().id != (int)ChipType.Holder &&
						(!tmpSlot.GetChip().shell || !(tmpSlot.GetChip().shell is Soil));
				}
				else {
					tile.Env[pair.Key] = true;
				}
			}
			tile.UpdateState();
		}
	}
}
