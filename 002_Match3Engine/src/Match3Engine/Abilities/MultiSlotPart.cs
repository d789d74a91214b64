/*
 * Forwards layer queries, clicks, presses, explosions, matches and focus to the MultiSlotAbility
 * passed to Initialize, so this part reacts exactly as its owner does. Moves, swaps and press
 * releases are refused with false, and unfocus and layer changes do nothing. Initialize must run
 * before any forwarded call, since myControl stays null until then.
 */
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability;
using UnityEngine;

namespace Match3Engine.Abilities
{
	public class MultiSlotPart : Ability
	{
		private MultiSlotAbility myControl;

		public void Initialize(MultiSlotAbility control) => myControl = control;

		public override int GetLayer() => myControl.GetLayer();

		public override bool OnClick(IHandlerVisitor visitor) => myControl.OnClick(visitor);

		public override bool OnExplode() => myControl.OnExplode();

		public override bool OnExplode(IAbility exploder) => myControl.OnExplode(exploder);

		public override void OnFocused() => myControl.OnFocused();

		public override bool OnMatch() => myControl.OnMatch();

		public override bool OnMatchNear(int nearId) => myControl.OnMatchNear(nearId);

		public override bool OnMove(IHandlerVisitor visitor, Vector3 position) => false;

		public override bool OnPressDown(IHandlerVisitor visitor) => myControl.OnPressDown(visitor);

		public override bool OnPressUp(IHandlerVisitor visitor) => false;

		public override bool OnSwap(IHandlerVisitor visitor, Side swapSide) => false;

		public override void OnUnfocused() { }

		public override void SetLayer(int layer) { }
	}
}
