/*
 * Puzzle-mode chip that shows the icon of the current puzzle item for this level, pulses a glow
 * forever and never explodes. A collect coroutine starts on each frame where the chip is not
 * moving, sits on a collector slot, has gravity allowed and has no swap lock on either the chip or
 * its slot. After 0.1 s that coroutine hands the chip to the session logic and destroys it, or
 * releases it if it is not collectible.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// Puzzle chip for puzzle mode
	/// </summary>
	public class PuzzleChip : Chip
	{
		[Header("PuzzleChip")] public SpriteRenderer chipView;
		[SerializeField] private GameObject glowObject;
		private bool _matching;

		public bool Matching
		{
			get { return this._matching; }
			set
			{
				// Setting an unchanged value returns early, so SessionAssistant.matching is raised
				// and lowered only once per state change.
				if (value == _matching) return;
				_matching = value;
				matching = _matching;
				if (_matching) MonoSingleton<SessionAssistant>.Instance.matching++;
				else MonoSingleton<SessionAssistant>.Instance.matching--;
			}
		}

		public void SetChipView()
		{
			if (MonoSingleton<Puzzle.PuzzleController>.HasInstance)
			{
				// Level numbers start at 1: level 3 reads items[2], and a sprite name "leaf"
				// becomes "leaf_icon".
				var spriteName = MonoSingleton<Puzzle.PuzzleController>.Instance.currentPuzzle
					.items[LevelLoadController.GetCurrentLevelNum() - 1].spriteName + "_icon";
				chipView.sprite = MonoSingleton<Puzzle.PuzzleController>.Instance.puzzleSpriteDataBase
					.GetAsset(spriteName);
			}
		}

		#region Lifecycle

		protected override void Awake()
		{
			base.Awake();
			FieldAssistant.main.CacheItem(this);
			SetChipView();
			GlowTweenerAnim();
		}

		protected override void Update()
		{
			base.Update();
			if (!move && parentSlot.slot.GetCollector() && MonoSingleton<SessionAssistant>.Instance.CanIGravity()
			    && !parentSlot.slot.LockSwap && !LockSwap)
			{
				StartCoroutine(CollectChipFunction());
			}
		}

		#endregion

		protected override bool DoExplode()
		{
			return false;
		}

		#region Private methods

		private void GlowTweenerAnim()
		{
			var sequence = DG.Tweening.DOTween.Sequence();
			sequence.Append(glowObject.transform.DOScale(1.15f, 1.5f));
			sequence.Append(glowObject.transform.DOScale(1.0f, 0.75f));
			// One cycle scales to 1.15 over 1.5 s and back to 1.0 over 0.75 s; -1 repeats it
			// without end.
			sequence.SetLoops(-1);
			sequence.Play();
		}

		#endregion

		#region Coroutine functions

		private IEnumerator CollectChipFunction()
		{
			Matching = true;
			yield return new WaitForSeconds(0.1f);
			if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(id))
			{
				var item = new CollectItemData()
				{
					id = id,
					item = transform,
					bornPos = transform.position,
					upScale = 1
				};
				MonoSingleton<SessionAssistant>.Instance.logic.Collect(item);
				AudioAssistant.Shot("JamBottom");
				Matching = false;
				ParentRemove();
				Destroy(gameObject);
			}
			else
			{
				Matching = false;
			}
		}

		#endregion
	}
}
