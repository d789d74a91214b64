using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Match3Engine.Extension;
using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// Player swaps and the board's moving effects: a swap is kept when it makes a match or moves
	/// a powerup and then costs one move; otherwise the chips go back and no move is spent.
	/// </summary>
	public class AnimationAssistant : MonoSingleton<AnimationAssistant>
	{
		public float swapDuration = 0.2f;
		public float collapseDuration = 0.2f;

		/// <summary>
		/// When set (by a tutorial), only swaps it accepts go ahead.
		/// </summary>
		public Func<Chip, Chip, bool> SwapChecker;

		#region Swap

		public void SwapChipTo(Chip chip, Side side)
		{
			var session = SessionAssistant.Instance;
			if (!chip || !chip.parentSlot || !session.CanIAnimate() || session.animate > 0)
				return;

			Slot slotA = chip.parentSlot.slot;
			Slot slotB = slotA[side];
			if (!slotB)
				return;
			Chip other = slotB.GetChip();
			if (!other || other.move || chip.move)
				return;
			if (!slotA.SwapUnlocked() || !slotB.SwapUnlocked() || !chip.SwapUnlocked() || !other.SwapUnlocked())
				return;
			if (SwapChecker != null && !SwapChecker(chip, other))
				return;

			StartCoroutine(SwapRoutine(chip, other, side));
		}

		private IEnumerator SwapRoutine(Chip a, Chip b, Side side)
		{
			var session = SessionAssistant.Instance;
			session.animate++;
			Slot slotA = a.parentSlot.slot;
			Slot slotB = b.parentSlot.slot;

			bool powerupA = a.powerup != Chip.PowerupType.None;
			bool powerupB = b.powerup != Chip.PowerupType.None;
			bool rainbowA = a.powerup == Chip.PowerupType.Rainbow;
			bool rainbowB = b.powerup == Chip.PowerupType.Rainbow;

			// Two powerups (not a rainbow with another kind) combine where they stand.
			if (powerupA && powerupB && (rainbowA == rainbowB) && BoostManager.MixPowerups(a, b))
			{
				session.MovesCount -= 1;
				AudioAssistant.Shot("SwapSuccess");
				session.animate--;
				yield break;
			}

			SetSwapping(a, b, true);
			slotA.SetChip(b);
			slotB.SetChip(a);
			yield return StartCoroutine(MoveChips(a, slotB.transform.position, b, slotA.transform.position, swapDuration));
			SetSwapping(a, b, false);

			var solutionA = slotB.GetComponent<SlotForChip>().MatchAnaliz();
			var solutionB = slotA.GetComponent<SlotForChip>().MatchAnaliz();

			if (solutionA == null && solutionB == null && !powerupA && !powerupB)
			{
				AudioAssistant.Shot("SwapFailed");
				SetSwapping(a, b, true);
				slotA.SetChip(a);
				slotB.SetChip(b);
				yield return StartCoroutine(MoveChips(a, slotA.transform.position, b, slotB.transform.position, swapDuration));
				SetSwapping(a, b, false);
				session.animate--;
				yield break;
			}

			AudioAssistant.Shot("SwapSuccess");
			// The moved chip gets the newest id, so a bomb made by this match appears where it went.
			b.movementID = session.GetMovementID();
			a.movementID = session.GetMovementID();
			session.MovesCount -= 1;
			session.animate--;

			if (powerupA || powerupB)
			{
				session.EventCount++;
				ActivateSwapped(a, b, side);
				ActivateSwapped(b, a, Utils.MirrorSide(side));
			}
		}

		/// <summary>
		/// A swapped powerup goes off at its new place: a rainbow strikes the partner's colour (or
		/// turns that colour into bombs when the partner is a powerup), a rocket flies on in the
		/// direction it moved, a bomb explodes.
		/// </summary>
		private void ActivateSwapped(Chip chip, Chip partner, Side movedTo)
		{
			if (!chip || chip.destroing)
				return;
			switch (chip.powerup)
			{
				case Chip.PowerupType.Rainbow:
					var rainbow = chip.GetComponent<Rainbow>();
					if (!rainbow)
						return;
					if (partner && partner.powerup != Chip.PowerupType.None)
					{
						var bomb = partner as Bomb;
						rainbow.SpawnBombsToChips(bomb ? bomb.Radius : 0);
					}
					else
					{
						chip.LockDestroy = false;
						chip.DestroyChip();
					}
					break;
				case Chip.PowerupType.SwapRocket:
					if (partner && partner.powerup == Chip.PowerupType.Rainbow)
						return;
					chip.ActivateSwapRocket(movedTo, true);
					break;
				case Chip.PowerupType.Bomb:
					if (partner && partner.powerup == Chip.PowerupType.Rainbow)
						return;
					chip.DestroyChip();
					break;
			}
		}

		private static void SetSwapping(Chip a, Chip b, bool value)
		{
			a.swapping = value;
			b.swapping = value;
			a.SwappingAnim = value;
			b.SwappingAnim = value;
		}

		private IEnumerator MoveChips(Chip a, Vector3 targetA, Chip b, Vector3 targetB, float duration)
		{
			Vector3 startA = a.transform.position;
			Vector3 startB = b.transform.position;
			float time = 0f;
			while (time < duration)
			{
				time += Time.deltaTime;
				float k = Mathf.Clamp01(time / duration);
				if (a)
					a.transform.position = Vector3.Lerp(startA, targetA, k);
				if (b)
					b.transform.position = Vector3.Lerp(startB, targetB, k);
				yield return null;
			}
			if (a)
				a.transform.position = targetA;
			if (b)
				b.transform.position = targetB;
		}

		/// <summary>
		/// Exchanges the slots of two chips at once; they then move to their new slots themselves.
		/// </summary>
		public void SwapTwoItemNow(Chip a, Chip b)
		{
			if (!a || !b || !a.parentSlot || !b.parentSlot || a == b)
				return;
			Slot slotA = a.parentSlot.slot;
			Slot slotB = b.parentSlot.slot;
			slotA.SetChip(b);
			slotB.SetChip(a);
		}

		#endregion

		#region Collapse

		/// <summary>
		/// A match of four or more: the matched chips go and a bomb of the radius takes the slot
		/// x, y. With replaceAtOnce the chip at x, y is swapped for the bomb straight away.
		/// </summary>
		public void CollapseChipsToBomb(int radius, int x, int y, List<Chip> collapsing, List<Chip> solutionChips, bool replaceAtOnce = false)
		{
			Slot target = FieldAssistant.main.GetSlot(x, y);
			if (!target)
				return;

			if (replaceAtOnce)
			{
				var chip = target.GetChip();
				if (chip)
				{
					chip.destroing = true;
					chip.HideChip();
				}
				FieldAssistant.main.GetNewBombByRadius(x, y, target.transform.position, radius);
				return;
			}

			StartCoroutine(CollapseRoutine(radius, target, collapsing, solutionChips));
		}

		private IEnumerator CollapseRoutine(int radius, Slot target, List<Chip> collapsing, List<Chip> solutionChips)
		{
			var session = SessionAssistant.Instance;
			session.matching++;
			// The target slot is kept free of falling and new chips until the bomb is in.
			target.waitChip = true;

			var chips = new List<Chip>();
			if (solutionChips != null)
				chips.AddRange(solutionChips);
			if (collapsing != null)
			{
				foreach (var chip in collapsing)
				{
					if (!chips.Contains(chip))
						chips.Add(chip);
				}
			}
			foreach (var chip in chips)
			{
				if (chip && chip.parentSlot)
					chip.parentSlot.slot.ProcessMatch(true);
			}

			yield return new WaitForSeconds(collapseDuration);
			float wait = 0f;
			while (target.GetChip() && chips.Contains(target.GetChip()) && wait < 1f)
			{
				wait += Time.deltaTime;
				yield return null;
			}

			if (!target.GetChip())
			{
				FieldAssistant.main.GetNewBombByRadius(target.x, target.y, target.transform.position, radius);
				if (ContentAssistant.main.HasItem("Bomb_Appear"))
					session.CreateEffect(target.transform.position);
			}
			target.waitChip = false;
			session.matching--;
		}

		#endregion

		#region Fly

		/// <summary>
		/// Throws the item out by offset, then flies it to the target; returns the whole time.
		/// </summary>
		public float NewRainbowFlyTo(Transform item, Vector3 target, Vector3 offset, float launchCurveHighness = 1f, float startDelay = 0f,
			float arcDuration = 0.5f, float flyCurveCoeff = 1f, float flySpeedCoeff = 10f)
		{
			return Fly(item, target, offset * launchCurveHighness, startDelay, arcDuration * flyCurveCoeff, flySpeedCoeff);
		}

		public float CollectElemFlyTo(Transform item, Vector3 target, Vector3 punch, float startDelay, float punchDuration,
			float upScale, float endScale, bool scale, float flySpeed)
		{
			float duration = Fly(item, target, punch, startDelay, punchDuration, flySpeed);
			if (scale && item)
			{
				item.localScale = Vector3.one * upScale;
				item.DOScale(endScale, duration).SetDelay(startDelay);
			}
			return duration;
		}

		public void ScaleItem(ParticleSystem item, float scaleFactor, float time)
		{
			if (item)
				item.transform.DOScale(item.transform.localScale * scaleFactor, time);
		}

		/// <summary>
		/// A wait, a push by punch over punchDuration, then a flight at speed units a second.
		/// </summary>
		public static float Fly(Transform item, Vector3 target, Vector3 punch, float startDelay, float punchDuration, float speed)
		{
			if (!item)
				return 0f;
			Vector3 launch = item.position + punch;
			float flyTime = Vector3.Distance(launch, target) / Mathf.Max(0.01f, speed);
			Sequence sequence = DOTween.Sequence();
			sequence.AppendInterval(startDelay);
			sequence.Append(item.DOMove(launch, punchDuration));
			sequence.Append(item.DOMove(target, flyTime));
			sequence.Play();
			return startDelay + punchDuration + flyTime;
		}

		#endregion
	}
}
