/*
 * A rocket power-up chip that is activated by a swap, a click, or another explosion. It flies from
 * slot to slot in one direction and explodes each slot it reaches. At the end it either flies off
 * the board or, if forced to stop, fades out, and then destroys itself. Activate marks it as
 * destroying, may collect it, explodes its own slot and starts DestroyLine. DestroyLine raises the
 * shared SessionAssistant counters for the flight and walks the line with GetNextSlot and MoveTo.
 * During the flight, TargetSlot exposes the slot being hit to the notified explode logic.
 */
using UnityEngine;
using System.Collections;
using Core.InputModule.Handlers;
using Match3Engine.Core.EventSystem;
using Match3Engine.Core.Ability;
using Match3Engine.Extension;

namespace Match3Engine
{
    public class SwapRocket : Chip, IChipBehaviour, IDestroyHandler, ILineExploder 
    {
        [SerializeField]
		private Sprite flyRocket;

        [SerializeField]
		private GameObject fire;

        [SerializeField]
		private SpriteRenderer rocketRenderer;

        private bool plague;
		private bool activated;
        private bool forceFinished;
		private bool destroyWithNoEnergy;
        private bool explodingFinish;

		private Chip chip;
		private Slot targetSlot;
		public float speed = 5f;
		public int EnergyValue = 2;
		public int CoinsValue = 1;
		
		public bool Activated
		{
			get { return activated; }
		}

		public bool ForceFinished
		{
            get { return forceFinished; }
		}
		
		public Slot TargetSlot
		{
			get { return targetSlot; }
		}

		public bool Plague
		{
			get { return plague; }
			set { plague = value; }
		}

		protected override void Awake()
		{
			activated = false;
			fire.SetActive(false);
			FieldAssistant.main.CacheItem(this);
			chip = GetComponent<Chip>();
			// These locks keep the rocket out of matches and out of board replacement.
			chip.LockMatch = true;
			chip.LockReplace = true;
			chip.powerup = PowerupType.SwapRocket;
		}

		protected override void Start()
		{
			base.Start();
			chip.animController.PlayAnimation("BoosterBorn", true, 1f);
			// Each rocket awards its coins as soon as it appears.
			SessionAssistant.Instance.logic.CollectCoins(CoinsValue);
		}

		public void PlayBombIdle()
		{
			chip.animController.PlayAnimation("BombIdle", true, 1f);
		}

		private void OnDestroy()
		{
			FieldAssistant.main.RemoveCachedItem(this);
		}

		protected override bool DoSwap(IHandlerVisitor visitor, Side swapSide)
		{
			visitor.OnSwap(this, swapSide);
			return true;
		}

		protected override bool DoClick(IHandlerVisitor visitor)
		{
			// The click reaches the visitor only when the chip is idle and its slot allows swaps.
			// True is returned either way.
			if (!swapping && !move && !LockSwap && !SwappingAnim && parentSlot.slot.SwapUnlocked() )
			{
				visitor.OnClick(this);
			}
			return true;
		}

		private Side GetRandomSide()
		{
			// Random.Range with int bounds excludes the upper bound, so this yields 1 to 4 cast to
			// Side. Side.Null is returned when no slot lies in that direction.
			var result = (Side)Random.Range(1, 5);
			if (GetNextSlot(parentSlot.slot, result) == null)
			{
                result = Side.Null;
            }
			return result;
		}

		public void DestroyChipFunction(bool destroyOption = false, bool notify = true)
		{
			// Here destroyOption means the flight skips energy collection.
			destroyWithNoEnergy = destroyOption;
            DoExplode();
        }

        public void DestroyChipFunction(Side swapSide = Side.Null, bool setReverseSide = true)
        {
            if (swapSide == Side.Null)
            {
                DoExplode();
                return;
            }
            // swapSide passes through Utils.MirrorSide unless setReverseSide is false.
            if (setReverseSide)
            {
                swapSide = Utils.MirrorSide(swapSide);
            }
            Activate(swapSide, true);
        }

        public void Activate(Side swapSide, bool explodionHit = false)
        {
            // Only player-triggered activations cost a move; explosion hits pass true.
            if (!explodionHit)
            {
                SessionAssistant.Instance.MovesCount--;
            }
            // The activated flag makes sure the flight starts only once, even if several hits
            // arrive.
            if (!activated)
            {
                chip.animController.Stop();
                activated = !activated;
                destroing = activated;
                if (SessionAssistant.Instance.logic.IsItemToCollect(id))
                {
                    CollectItemData data = new CollectItemData
                    {
                        id = id,
                        item = transform,
                        bornPos = transform.position,
                        prefabName = "FlyEnergy",
                        simple = true
                    };
                    SessionAssistant.Instance.logic.Collect(data);
                }

                // targetSlot briefly points at the rocket's own slot, so SetupLineExplodeLogic
                // listeners can read it.
                targetSlot = parentSlot.slot;
                targetSlot.ProcessExplode(swapSide);
                EventManager.Notify<IExplodeLogic>(x => x.SetupLineExplodeLogic(this));
                AudioAssistant.Shot("RocketFly");
                StartCoroutine(DestroyLine(swapSide));
            }
		}

		protected override bool DoExplode()
		{
			// A side stored on the slot by an earlier explosion decides the direction. Otherwise a
			// random side is tried, and on Side.Null the method calls itself to roll again.
			var swapSide = parentSlot.slot.explodeSide != Side.Null
				? Utils.GetStrateCornerSide(parentSlot.slot.explodeSide)
				: GetRandomSide();
            if (swapSide == Side.Null)
            {
                DoExplode();
            }
            else
            {
                Activate(swapSide, true);
            }
            return false;
		}
		
		/// <summary>
		/// Returns the first slot that FieldAssistant.GetSlot finds toward the side, skipping null
		/// gaps. For example, going Left from x = 3 with no slot at x = 2 but one at x = 1 returns
		/// x = 1. Top raises y and Bottom lowers it. Null comes back past the edge or for any other
		/// side.
		/// </summary>
		private Slot GetNextSlot(Slot currSlot, Side swapSide)
		{
			Slot nextSlot = null;
			switch(swapSide)
			{
				case Side.Left:
					for (int i = currSlot.x - 1; 0 <= i; i--)
					{
						if (nextSlot == null)
						{
							nextSlot = FieldAssistant.main.GetSlot(i, currSlot.y);
						}
						else
						{
							break;
						}
					}
					break;
				case Side.Top:
					for (int i = FieldAssistant.main.field.height, j = currSlot.y + 1; j < i; j++)
					{
						if (nextSlot == null)
						{
							nextSlot = FieldAssistant.main.GetSlot(currSlot.x, j);
						}
						else
						{
							break;
						}
					}
					break;
				case Side.Right:
					for (int i = FieldAssistant.main.field.width, j = currSlot.x + 1; j < i; j++)
					{
						if (nextSlot == null)
						{
							nextSlot = FieldAssistant.main.GetSlot(j, currSlot.y);
						}
						else
						{
							break;
						}
					}
					break;
				case Side.Bottom:
					for (int i = currSlot.y - 1; 0 <= i; i--)
					{
						if (nextSlot == null)
						{
							nextSlot = FieldAssistant.main.GetSlot(currSlot.x, i);
						}
						else
						{
							break;
						}
					}
					break;
			}
			return nextSlot;
        }

        IEnumerator MoveTo(Vector3 position)
        {
            // MoveTowards lands exactly on the target, so the equality test ends the loop. The
            // rocket moves at speed world units per second.
            while (transform.position != position)
            {
                transform.position = Vector3.MoveTowards(transform.position, position, speed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
        }
        
        IEnumerator ExplodingFinish(Side movingSide)
        {
            // Targets lie at ±10 on the flight axis with z = 1.0. Any other side keeps
            // Vector3.zero as the target.
            Vector3 position = Vector3.zero;
			if (movingSide == Side.Left)
            {
                position = new Vector3(-10f, transform.position.y, 1.0f);
            }
            else if (movingSide == Side.Right)
            {
                position = new Vector3(10f, transform.position.y, 1.0f);
            }
            else if (movingSide == Side.Top)
            {
                Vector3 worldPosition = transform.position;
                position = new Vector3(worldPosition.x, 10f, 1.0f);
            }
            else if (movingSide == Side.Bottom)
            {
                position = new Vector3(transform.position.x, -10f, 1.0f);
            }
            while (transform.position != position)
            {
                transform.position = Vector3.MoveTowards(transform.position, position, speed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
        }

        IEnumerator ExplodingFinish(string animationName)
        {
            yield return new WaitForSeconds(animController.PlayAnimation(animationName, false, 1.0f));
        }

        IEnumerator DestroyLine(Side side)
        {
            // animate and matching stay raised for the whole flight and drop again at the end.
            SessionAssistant.Instance.EventCount += 1;
			SessionAssistant.Instance.animate += 1;
			SessionAssistant.Instance.matching += 1;
			targetSlot = null;
			if (!destroyWithNoEnergy)
			{
                SessionAssistant.Instance.logic.CollectEnergy(EnergyValue, CoinsValue, transform, true);
            }
			SetFlyState(side);
            targetSlot = GetNextSlot(parentSlot.slot, side);
            EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(parentSlot.slot));
			// ForceFinished is checked only between slots, so a move already under way reaches its
			// slot before the fade.
			while (targetSlot != null && !ForceFinished)
			{
				yield return MoveTo(targetSlot.transform.position);
                EventManager.Notify<IExplodeLogic>(x => x.ProcessLineExplodeLogic(this));
				targetSlot.ProcessExplode(side, this);
				targetSlot = GetNextSlot(targetSlot, side);
			}
			yield return ForceFinished ? ExplodingFinish("FadeOut") : ExplodingFinish(side);
			// Destroy takes effect at the end of the frame, so the counter decrements below still
			// run.
			Destroy(gameObject);
			SessionAssistant.Instance.animate -= 1;
			SessionAssistant.Instance.matching -= 1;
		}

		private void SetFlyState(Side side)
		{
			rocketRenderer.sprite = flyRocket;
			fire.SetActive(true);
			artRootComponent.SetLayer("Particles");
			artRoot.transform.rotation = Quaternion.identity;
			// Top keeps the identity rotation; the other sides turn the art to face the flight.
			if (side == Side.Bottom)
			{
				artRoot.transform.Rotate(Vector3.forward * 180f);
			}
			else if (side == Side.Right)
			{
				artRoot.transform.Rotate(Vector3.forward * -90f);
			}
			else if (side == Side.Left)
			{
				artRoot.transform.Rotate(Vector3.forward * 90f);
			}
		}

		public void ForceStopWithFade()
		{
			forceFinished = true;
		}
	}
}
